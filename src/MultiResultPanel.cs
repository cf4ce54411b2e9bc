/*
 * Fills a two-team scoreboard for a multiplayer match from the game manager's alive-tank
 * dictionary. Each team is sorted by kills, highest first, and row objects are reused between
 * openings. Set shows the panel and labels the bottom button. PressButton goes back to the intro
 * scene after game over and otherwise just hides the panel. ResultInfo carries one tank's row
 * data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


// 멀티게임의 랭킹 패널
public class MultiResultPanel : MonoBehaviour
{
	// 아래 패널의 요소들
	public Text buttonText;
	public GameObject targetObject;
	private bool isGameOver;
	
	// 로우 프리팹
	[SerializeField]
	private GameObject rankRowPrefab;
	// 각 팀의 컨텐츠 오브젝트(로우들에 들어갈 부모)
	[SerializeField]
	private RectTransform redContentObj;
	[SerializeField]
	private RectTransform blueContentObj;
	// 각각의 팀에 대한 로우 리스트
	private List<MultiRankRow> redRowList = new List<MultiRankRow>();
	private List<MultiRankRow> blueRowList = new List<MultiRankRow>();
	
	// 게임이 끝나는 상황이라면 isGameOver = true;
	public void Set(bool _isGameOver = false) {
		isGameOver = _isGameOver;
		// With no tanks it returns before showing anything, but isGameOver has already been
		// updated for PressButton.
		if(MultiGameManager.Instance.aliveTankDic.Count <= 0) {
			return;
		}
		
		targetObject.SetActive(true);
		SetPlayerList(MultiGameManager.Instance.aliveTankDic);
		
		buttonText.text = string.Empty;
		if(isGameOver) {
			buttonText.text = "Back To Menu";
		} else {
			buttonText.text = "Close";
		}
		
		targetObject.SetActive(true);
	}
	
	// 킬 스코어를 기준으로 정렬해서 각 로우들을 셋
	private void SetPlayerList(Dictionary<int, TankController> tankDic) {
		List<ResultInfo> redList = new List<ResultInfo>();
		List<ResultInfo> blueList = new List<ResultInfo>();
		foreach(KeyValuePair<int, TankController> tankKeyValuePair in tankDic) {
			Tank tank = tankKeyValuePair.Value.tank;
			ResultInfo info = new ResultInfo();
			info.nation = tank.nation;
			info.userName = tank.userName;
			info.killCount = tank.killCount;
			info.deathCount = tank.deathCount;
			// Any team other than BLUE is listed as red.
			if(tank.team == Team.BLUE) {
				blueList.Add(info);
			} else {
				redList.Add(info);
			}
		}
		
		redList.Sort((ResultInfo info1, ResultInfo info2) => {
			// Comparing info2 to info1 sorts in descending order, so kills 5, 2, 8 become 8, 5, 2,
			// and the rows are ranked 1, 2, 3 in that order.
			return info2.killCount.CompareTo(info1.killCount);
		});
		
		blueList.Sort((ResultInfo info1, ResultInfo info2) => {
			return info2.killCount.CompareTo(info1.killCount);
		});
		
		SetRowList(redList, redContentObj, redRowList);
		SetRowList(blueList, blueContentObj, blueRowList);
	}
	// 액티브 로우들을 재활용함
	private void SetRowList(List<ResultInfo> infos, RectTransform parentTr, List<MultiRankRow> rowList) {
		int infoCount = infos.Count;
		int rowCount = rowList.Count;
		// The row list only grows. With 3 rows and 5 infos, two rows are instantiated inactive.
		// With 5 rows and 3 infos, rows 3 and 4 are deactivated but kept for reuse.
		if(rowCount < infoCount) {
			for(int i = 0, count = infoCount - rowCount; i < count; i++) {
				GameObject rowObject = Instantiate(rankRowPrefab);
				rowObject.transform.SetParent(parentTr);
				// Scale is reset after parenting the row under the layout content.
				rowObject.transform.localScale = Vector3.one;
				rowList.Add(rowObject.GetComponent<MultiRankRow>());
				rowObject.SetActive(false);
			}
		} else if(rowCount > infoCount) {
			for(int i = infoCount; i < rowCount; i++) {
				rowList[i].gameObject.SetActive(false);
			}
		}
		
		for(int i = 0, count = infos.Count; i < count; i++) {
			MultiRankRow row = rowList[i];
			row.gameObject.SetActive(true);
			row.Init(i + 1, infos[i]);
		}
	}
	
	// 패널 하단 버튼을 눌렀을 때
	public void PressButton() {
		MultiGameManager.Instance.PlaySound(NameOfClip.Button);
		if(isGameOver) {
			PopupCanvas.Instance.ChangeScene(SceneName.Intro);
		} else {
			targetObject.SetActive(false);
		}
	}
}

// 결과창에 쓰일 정보 모델
public class ResultInfo {
	public Nations nation = Nations.RU;
	public string userName = string.Empty;
	public int killCount = 0;
	public int deathCount = 0;
}
