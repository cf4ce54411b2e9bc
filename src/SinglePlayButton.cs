/*
 * Sets up one stage button in the single-play list from its level and starts that stage when it is
 * unlocked. Start positions and names the button, then shows either the enemy-count label or the
 * lock icon, depending on CommonData's opened level. PressPlayButton either moves to the stage
 * through IntroManager or plays an error sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class SinglePlayButton : MonoBehaviour 
{
    #region Variables
    public int aiCount;
    public Text text;
    public bool isOpen = false;
    public GameObject lockIcon;
    public int level = 1;
    private float posY = 180f;
    #endregion    
    #region 基本的 method
    private void Start()
    {
        aiCount = CommonFunction.GetSingleEnermyCntByLevel(level);
        Vector2 _pos = Vector2.zero;
        // Stacks the buttons downward 90 units apart from y 400, e.g. level 1 sits at 400 and
        // level 3 at 220.
        _pos.y = 400 - (level - 1) * 90;
        GetComponent<RectTransform>().anchoredPosition = _pos;
        
        name = level.ToString();
        
        if(level <= CommonData.openedSingleLevel)
        {
            isOpen = true;
        }
        else
        {
            isOpen = false;
        }
        

        if(isOpen)
        {
            if(level == CommonData.maxSingleLevel) // 무한 스테이지
            {
                text.text = "vs ???";
            }
            else
            {
                text.text = string.Format("vs {0}", CommonFunction.GetSingleEnermyCntByLevel(level));
            }            
            lockIcon.SetActive(false);
        }
        else
        {
            text.text = string.Empty;
            lockIcon.SetActive(true);
        }
    }

    #endregion
    #region custom methods
    public void PressPlayButton()
    { 
        if(isOpen)
        {
            IntroManager.Instance.PlaySound(NameOfClip.Button);
            IntroManager.Instance.MoveToSinglePlay(level);
        }
        else
        {
            IntroManager.Instance.PlaySound(NameOfClip.ButtonError);
        }
    }
    #endregion
}
