/*
 * Fills one ranking row from a ResultInfo: a country sprite looked up through CommonFunction, plus
 * rank, name, kill and death texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiRankRow : MonoBehaviour
{
    [SerializeField]
    private Image nationImage;

    [SerializeField]
    private Text rankText;

    [SerializeField]
    private Text nameText;

    [SerializeField]
    private Text killText;

    [SerializeField]
    private Text deathText;

    public void Init(int rank,ResultInfo info)
    {
        nationImage.sprite = CommonFunction.GetCountrySprite(info.nation);
        // The "n0" format adds culture group separators, e.g. 1234 shows as "1,234" under en-US.
        rankText.text = rank.ToString("n0");
        nameText.text = info.userName;
        killText.text = info.killCount.ToString("n0");
        deathText.text = info.deathCount.ToString("n0");
    }
}
