/*
 * Displays a system message with an optional close button. Awake hides the panel at startup. Init
 * stores the close callback, sets the message and button label, then shows the panel.
 * PressCloseButton runs that callback before hiding the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SystemMessagePanel : MonoBehaviour 
{
    #region Variables
    public GameObject targetObject;
    public Text showText;
    public Text buttonText;
    public GameObject buttonObject;
    private System.Action closeEvt;
    #endregion
    public void PressCloseButton()
    {
        if(closeEvt != null)
        {
            closeEvt();
        }
        ClosePanel();
    }
    #region 基本的 method
    private void Awake()
    {
        targetObject.SetActive(false);
    }
    public void Init(string txt, System.Action evt = null, bool isButtonShow = true, string txt2 = "BACK")
    {
        // Each Init replaces any earlier callback, including with null.
        closeEvt = evt;
        ShowMessage(txt);
        buttonText.text = txt2;
        buttonObject.SetActive(isButtonShow);
        targetObject.SetActive(true);
    }
    public void ShowMessage(string txt)
    {
        showText.text = txt;
    }
    #endregion
    #region custom methods
    public void ClosePanel()
    {
        targetObject.SetActive(false);
    }
    #endregion
}
