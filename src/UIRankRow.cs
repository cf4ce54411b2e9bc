/*
 * Fills one leaderboard row with rank, tank, player name, score and a nation flag. It colors the
 * row's texts with highlightColor when the entry belongs to the current user, and white otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRankRow : MonoBehaviour 
{
    [SerializeField]
    private Color highlightColor;
    [SerializeField]
    private Text rankTxt;
    [SerializeField]
    private Text tankNameTxt;
    [SerializeField]
    private Text nameTxt;
    [SerializeField]
    private Text scoreTxt;
    [SerializeField]
    private Image nationImage;

    public void Init(int idx, int rank, string name, string tankName, float score, Nations nation)
    {
        rankTxt.text = rank.ToString();
        tankNameTxt.text = tankName;
        nameTxt.text = name;
        scoreTxt.text = score.ToString("n0");

        // The sprite path is the nation enum name in lower case under Resources/Nations;
        // Resources.Load returns null when no such sprite exists, which leaves the image without a
        // sprite.
        string _path = string.Format("Nations/{0}", nation.ToString().ToLower());
        nationImage.sprite = Resources.Load<Sprite>(_path);
        
        if(idx == CommonData.UserIdx)
        {            
            rankTxt.color = highlightColor;
            tankNameTxt.color = highlightColor;
            nameTxt.color = highlightColor;
            scoreTxt.color = highlightColor;
        }
        else
        {            
            rankTxt.color = Color.white;
            tankNameTxt.color = Color.white;
            nameTxt.color = Color.white;
            scoreTxt.color = Color.white;
        }
    }

}
