/*
 * Appends chat lines to a Text component and resizes its RectTransform height to fit them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExpandChatTextSize : MonoBehaviour
{
    Text chatText;
    RectTransform chatTextRectTr;

    void Awake()
    {
        chatText = GetComponent<Text>();
        this.chatTextRectTr = chatText.GetComponent<RectTransform>();
    }

    public void AddChatText(string msg)
    {
        chatText.text = string.Format("{0}\n{1}", chatText.text, msg);
        CalculateChatTextSize();
    }

    void CalculateChatTextSize()
    {
        // Empty entries, such as the one left by the leading newline on the first message, are
        // dropped before counting.
        string[] lineArr = chatText.text.Split(new string[] { "\n" }, System.StringSplitOptions.RemoveEmptyEntries);

        // Allows 23 units per line plus one spare line; for example, 3 lines give (3 + 1) * 23 =
        // 92.
        var height = (lineArr.Length + 1) * 23;
        var tempSize = chatTextRectTr.sizeDelta;
        tempSize.y = height;
        chatTextRectTr.sizeDelta = tempSize;

    }
}
