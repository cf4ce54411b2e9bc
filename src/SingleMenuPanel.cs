/*
 * Pause menu for single play: the panel object starts hidden, Init and PressResume show and hide
 * it after the click sound, and PressLeave reports the game's end to SingleGameManager before
 * loading the intro scene.
 */
using UnityEngine;

// 싱글게임의 MENU 버튼 패널
public class SingleMenuPanel : MonoBehaviour
{
    public GameObject targetObject;

    private void Awake()
    {
        targetObject.SetActive(false);
    }

    public void Init()
    {
        SingleGameManager.Instance.PlayButtonSound();
        targetObject.SetActive(true);
    }

    public void PressResume()
    {
        SingleGameManager.Instance.PlayButtonSound();
        targetObject.SetActive(false);
    }

    public void PressLeave()
    {
        SingleGameManager.Instance.PlayButtonSound();
        SingleGameManager.Instance.SendSinglePlayEnd(false, true);
        PopupCanvas.Instance.ChangeScene(SceneName.Intro);
    }
}
