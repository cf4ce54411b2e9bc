/*
 * Runs the intro scene. Awake publishes the instance, and Start chooses between the menu and the
 * promotion window, fills the user panel and syncs the account. Whichever sync path is taken, its
 * callback refreshes the UI and then authenticates with Google Play Games. Only a successful
 * sign-in goes on to register achievement observers and log in to the SNS. Leaving for single play
 * sends the intro-end analytics event directly, while leaving for multiplay sends it from
 * OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GooglePlayGames;

/// <summary>
/// Intro scene: the menu, its sounds, the cross-promotion window and the account sync with the game server.
/// </summary>
public class IntroManager : MonoBehaviour
{
    private static IntroManager instance;
    public GameObject menuObject;
    [SerializeField]
    private GameObject guardianRaceADObject;
    [SerializeField]
    private UserDataService userDataService;
    [SerializeField]
    private MultiWaitingRoomPanel multiWaitingRoomPanel;
    [SerializeField]
    private Text userNameText;
    [SerializeField]
    private Image nationImage;
    [SerializeField]
    private GameObject newTankNoticeObject;
    [SerializeField]
    private AudioSource audioSource;
    // NameOfClip 순서
    [SerializeField]
    private AudioClip[] clips;
    private bool isQuit;

    public static IntroManager Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // 크로스 프로모션 창은 한번 닫기 전까지 메뉴 대신 보임
        bool isShowAD = !CommonData.isShowGRAD;
        menuObject.SetActive(!isShowAD);
        guardianRaceADObject.SetActive(isShowAD);
        SetUI();
        SyncUserData();
    }

    private void SyncUserData()
    {
        // A UserIdx of 0 takes the add path; any other value updates the existing data.
        if (CommonData.UserIdx == 0)
        {
            userDataService.AddUserData(OnSyncUserData);
        }
        else
        {
            userDataService.SetUserData(OnSyncUserData);
        }
    }

    private void OnSyncUserData(bool isSuccess)
    {
        // The UI refresh and the authentication both run whatever isSuccess is.
        SetUI();
        PlayGamesPlatform.Instance.Authenticate(success =>
        {
            if (success)
            {
                // 이미 열린 업적으로 옵저버를 만듦 (한 번만 등록됨)
                new AchRegistObserver().Init();
                // SetUI runs again once the SNS login answers, whatever the result.
                userDataService.LoginSns(isLogin => { SetUI(); });
            }
        });
    }

    public void SetUI()
    {
        userNameText.text = CommonData.UserName;
        nationImage.sprite = CommonFunction.GetCountrySprite(CommonData.UserCountry);
        newTankNoticeObject.SetActive(CommonData.openedNewTank);
    }

    public void PlaySound(NameOfClip clip)
    {
        // Each call replaces the clip, so a new sound cuts off one that is still playing.
        audioSource.clip = clips[(int)clip];
        audioSource.Play();
    }

    public void MoveToSinglePlay(int level)
    {
        CommonData.curSelectedSingleLevel = level;
        CommonData.CUR_GAME_TYPE = GameType.Single;
        // Sends with false here. Because the game type is now Single, OnDestroy does not send a
        // second time.
        AnalyticsManager.SendIntroEnd(false);
        PopupCanvas.Instance.ChangeScene(SceneName.Single);
    }

    public void PressMultiPlay()
    {
        PlaySound(NameOfClip.Button);
        CommonData.CUR_GAME_TYPE = GameType.Multi;
        multiWaitingRoomPanel.gameObject.SetActive(true);
        multiWaitingRoomPanel.Init(CommonData.multiPlayGameMap);
    }

    public void LoadRankData(System.Action<bool, List<Rank>, List<Rank>> callBack)
    {
        userDataService.GetRankData(callBack);
    }

    private void OnApplicationQuit()
    {
        // Unity calls OnApplicationQuit before OnDestroy, so the flag stops OnDestroy from sending
        // the multiplay end after this quit event.
        isQuit = true;
        AnalyticsManager.SendIntroEnd(true);
    }

    // 멀티 게임으로 나갈 때 (싱글은 MoveToSinglePlay 에서 보냄)
    private void OnDestroy()
    {
        if (!isQuit && CommonData.CUR_GAME_TYPE == GameType.Multi)
        {
            AnalyticsManager.SendIntroEnd(false);
        }
    }
}
