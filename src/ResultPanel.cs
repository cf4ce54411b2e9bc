/*
 * Shows the single-player end screen with a title, the play time as mm:ss and the kill count. On a
 * win it updates progression in CommonData: it unlocks tanks for the mission, opens the next level
 * when the newest one was cleared, and sends an achievement for levels 1 to 5. The Next button
 * appears only when the following level is already open and within the maximum. Material rewards
 * are computed and added to the metal counters on every Init, win or lose.
 */
using UnityEngine;
using UnityEngine.UI;


// 싱글게임에서 승리 혹은 패배했을 시 나오는 결과창
public class ResultPanel : MonoBehaviour {
	
	public GameObject targetObject;
	public Text titleText;
	public Text timeText;
	public Text killText;
	
	public GameObject mainMenuObject;
	public GameObject replayObject;
	public GameObject nextObject;
	public GameObject materialObject;
	
	[SerializeField]
	private Text metal1Text;
	[SerializeField]
	private Text metal2Text;
	
	private GameStatus gameStatus;
	
	private void Awake() {
		targetObject.SetActive(false);
	}
	
	// 게임의 상태에 초점을 맞춘 결과창 출력 및 클리어한 미션의 승리창인지 확인
	public void Init(GameStatus status, int gamePlayingSec, int killCount) {
		gameStatus = status;
		string title = null;
		switch(status) {
			case GameStatus.Win:
			title = "OBJECTIVE COMPLETE";
			mainMenuObject.SetActive(true);
			replayObject.SetActive(true);
			break;
			case GameStatus.Lose:
			title = "MISSION FAILED";
			mainMenuObject.SetActive(true);
			replayObject.SetActive(true);
			materialObject.SetActive(false);
			break;
		}
		titleText.text = title;
		int minute = gamePlayingSec / 60;
		int second = gamePlayingSec % 60;
		// 125 seconds gives "02:05". Minutes are not capped, so 6000 seconds gives "100:00".
		timeText.text = string.Format("{0}:{1}", minute.ToString().PadLeft(2, '0'), second.ToString().PadLeft(2, '0'));
		// "n0" adds group separators and drops decimals, so 1234 shows as 1,234.
		killText.text = killCount.ToString("n0");
		
		
		if(gameStatus == GameStatus.Win) {
			CommonFunction.SetOpenTankByMission(CommonData.curSelectedSingleLevel);
			// Only clearing the highest opened level advances it, so replaying an earlier mission
			// neither unlocks a level nor sends the achievement again.
			if(CommonData.curSelectedSingleLevel == CommonData.openedSingleLevel && CommonData.openedSingleLevel < CommonData.maxSingleLevel) {
				CommonData.openedSingleLevel = CommonData.curSelectedSingleLevel + 1;
				// 임무를 깼을 경우 업적을 줌
				switch(CommonData.curSelectedSingleLevel) {
					case 1:
					AchEventListener.Instance.SendEvent(AchievementEventType.Mission1Complete);
					break;
					case 2:
					AchEventListener.Instance.SendEvent(AchievementEventType.Mission2Complete);
					break;
					case 3:
					AchEventListener.Instance.SendEvent(AchievementEventType.Mission3Complete);
					break;
					case 4:
					AchEventListener.Instance.SendEvent(AchievementEventType.Mission4Complete);
					break;
					case 5:
					AchEventListener.Instance.SendEvent(AchievementEventType.Mission5Complete);
					break;
				}
			}
		}
		
		// This is checked after the unlock above, so winning the newest level enables Next right
		// away.
		if((CommonData.curSelectedSingleLevel + 1 <= CommonData.openedSingleLevel) && (CommonData.curSelectedSingleLevel + 1 <= CommonData.maxSingleLevel)) {
			nextObject.SetActive(true);
		} else {
			nextObject.SetActive(false);
		}
		
		SetWinMaterial();
		targetObject.SetActive(true);
	}
	
	// 승리 시에 재료를 얻는 작업
	private void SetWinMaterial() {
		bool isWin = gameStatus == GameStatus.Win;
		int metal1 = 0;
		int metal2 = 0;
		// Both amounts are added to the running totals each time this runs.
		CommonFunction.GetMaterialBySingleLevel(CommonData.curSelectedSingleLevel, isWin, out metal1, out metal2);
		metal1Text.text = metal1.ToString("n0");
		metal2Text.text = metal2.ToString("n0");
		CommonData.metal1Count += metal1;
		CommonData.metal2Count += metal2;
	}
	
	// 메인 메뉴로 돌아감
	public void PressMainMenu() {
		SingleGameManager.Instance.PlayButtonSound();
		PopupCanvas.Instance.ChangeScene(SceneName.Intro);
	}
	
	// 게임의 씬을 리로드함
	public void PressReplay() {
		SingleGameManager.Instance.PlayButtonSound();
		PopupCanvas.Instance.ChangeScene(SceneName.Single);
	}
	
	// 다음 미션으로 setCurSelectedMissionLevel만큼 다음 미션으로 넘어감
	public void PressNext() {
		SingleGameManager.Instance.PlayButtonSound();
		// The selected level is incremented before the Single scene is reloaded.
		CommonData.curSelectedSingleLevel++;
		PopupCanvas.Instance.ChangeScene(SceneName.Single);
	}
}
