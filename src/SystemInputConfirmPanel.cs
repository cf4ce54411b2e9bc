/*
 * Shows a popup with a message and an editable input field, and passes that field to an OK
 * callback supplied by the caller. Init fills the texts, shows the panel and chooses which buttons
 * appear from the callbacks it was given. The OK and Confirm buttons both invoke the stored OK
 * callback without closing the panel. The Close button plays a sound, runs the close callback and
 * hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SystemInputConfirmPanel : MonoBehaviour 
{
    #region power properties
    public delegate void OKButtonEvent(InputField input);
    #endregion
    #region Variables
    public GameObject targetObject;
    public Text contentText;
    public Text inputPlaceHolderText;
    public GameObject okButtonObject;
    public GameObject confirmButtonObject;
    public GameObject closeButtonObject;
    public InputField contentInputField;
    #endregion
    #region private variables
    private OKButtonEvent okButtonEvent;
    private System.Action closeButtonEvent;
    #endregion
    #region 基本的 method
    private void Awake()
    {
        targetObject.SetActive(false);
    }

    public void Init( string contentTxt, string inputTxt, string inputPlaceHolderTxt, OKButtonEvent okEvt = null, System.Action closeEvt = null)
    {
        targetObject.SetActive(true);
        contentText.text = contentTxt;
        contentInputField.text = inputTxt;
        inputPlaceHolderText.text = inputPlaceHolderTxt;
        // With no callbacks the panel shows no buttons and stays open until code calls ClosePanel.
        // With only an OK callback, only the Confirm button shows. With both callbacks, OK and
        // Close show.
        if(okEvt == null && closeEvt == null)
        {
            okButtonObject.SetActive(false);
            confirmButtonObject.SetActive(false);
            closeButtonObject.SetActive(false);
            okButtonEvent = null;
            closeEvt = null;
        }
        else if(okEvt != null && closeEvt == null) // fail
        {
            okButtonObject.SetActive(false);
            confirmButtonObject.SetActive(true);
            closeButtonObject.SetActive(false);
            okButtonEvent = okEvt;
            closeEvt = null;
        }
        else if(okEvt != null && closeEvt != null) // success
        {
            okButtonObject.SetActive(true);
            confirmButtonObject.SetActive(false);
            closeButtonObject.SetActive(true);
            okButtonEvent = okEvt;
            closeButtonEvent = closeEvt;
        }
    }
    #endregion
    #region custom methods
    public void PressOKButton() // success
    {
        if(okButtonEvent != null)
        {
            // The callback receives the InputField itself to read the typed text; the panel stays
            // open until the callback or other code calls ClosePanel.
            okButtonEvent(contentInputField);
        }
    }
    public void PressConfirmButton()
    {
        if(okButtonEvent != null)
        {
            okButtonEvent(contentInputField);
        }
    }
    public void PressCloseButton() // fail
    {
        IntroManager.Instance.PlaySound(NameOfClip.Button);
        if(closeButtonEvent != null)
        {
            closeButtonEvent();
        }
        ClosePanel();
    }
    public void ClosePanel()
    {
        targetObject.SetActive(false);
    }
    #endregion
}
