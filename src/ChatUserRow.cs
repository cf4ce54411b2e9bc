/*
 * One player row showing name, kills and deaths. Awake clears and hides the row, Init fills it in
 * and shows it, and Reset clears and hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatUserRow : MonoBehaviour
{
    public Text nameText;
    public Text killText;
    public Text deathText;

    private void Awake()
    {
        Reset();
    }

    public void Init(string name, int kill, int death)
    {
        Debug.Log("Init");
        gameObject.SetActive(true);
        nameText.text = name;
        // The n0 format adds group separators and drops decimals, so in an English culture 12345
        // shows as 12,345.
        killText.text = kill.ToString("n0");
        deathText.text = death.ToString("n0");
    }

    public void Reset()
    {
        Debug.Log("Reset");
        nameText.text = string.Empty;
        killText.text = string.Empty;
        deathText.text = string.Empty;
        gameObject.SetActive(false);
    }
}
