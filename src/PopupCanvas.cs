using UnityEngine;

/// <summary>
/// The popup canvas, kept across scenes by NeverDestroyObject; a scene that brings a second copy keeps the first.
/// </summary>
public class PopupCanvas : MonoBehaviour
{
    private static PopupCanvas instance;
    [SerializeField]
    private LoadingBarPanel loadingBarPanel;
    [SerializeField]
    private SystemMessagePanel systemMessagePanel;

    public static PopupCanvas Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void ChangeScene(SceneName sceneName)
    {
        loadingBarPanel.Init(sceneName);
    }

    public void InitSystemMessage(string txt, System.Action evt = null, bool isButtonShow = true, string txt2 = "BACK")
    {
        systemMessagePanel.Init(txt, evt, isButtonShow, txt2);
    }

    public void CloseSystemMessage()
    {
        systemMessagePanel.ClosePanel();
    }
}
