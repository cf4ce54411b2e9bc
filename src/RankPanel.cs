using UnityEngine;

/// <summary>
/// Rank screen with two lists, local rows under the single parent and global rows under the multi
/// parent.
/// </summary>
public class RankPanel : MonoBehaviour 
{
    #region Variables
    [SerializeField]
    private GameObject uiRankRowPrefab;
    [SerializeField]
    private Transform singleUIParentTr;
    [SerializeField]
    private Transform multiUIParentTr;
    bool isSet = false;
    #endregion
    #region 基本的 method
    public void Init()
    {
        // Loads only until a load succeeds; later opens keep the rows already built, so the data is
        // not refreshed.
        if(!isSet)
        {
            LoadData();
            isSet = true;
        }
    }
    private void LoadData()
    {
        // The wait popup has no button and no close event, so only SaveRankData closes it.
        PopupCanvas.Instance.InitSystemMessage("Please, wait a moment", null, false, null);
        IntroManager.Instance.LoadRankData(SaveRankData);
    }
    private void SaveRankData(bool _isLoaded, System.Collections.Generic.List<Rank> localRankList, System.Collections.Generic.List<Rank> globalRankList)
    {        
        // Closes the wait popup on failure as well as success; on failure no rows are built and
        // the next Init loads again.
        PopupCanvas.Instance.CloseSystemMessage();
        isSet = _isLoaded;

        if(_isLoaded)
        {
            ParseRankData(localRankList, globalRankList);
        }
    }


    /// <summary>
    /// Appends one row per entry without clearing the parent, so rows build up if this runs twice
    /// for the same parent.
    /// </summary>
    private void ParseList(System.Collections.Generic.List<Rank> list, Transform parent)
    {
        int listCount = list.Count;
        for(int index = 0; index < listCount; index ++)
        {
            var _rankRow = Instantiate(uiRankRowPrefab, parent).GetComponent<UIRankRow>();
            var _rankElem = list[index];
            _rankRow.Init(_rankElem.idx, _rankElem.rank, _rankElem.name, _rankElem.tank, _rankElem.score, _rankElem.nation);
        }
    }


    private void ParseRankData(System.Collections.Generic.List<Rank> localRankList, System.Collections.Generic.List<Rank> globalRankList)
    {   
        ParseList(localRankList, singleUIParentTr);
        ParseList(globalRankList, multiUIParentTr);
    }
    public void Close()
    {
        IntroManager.Instance.PlaySound(NameOfClip.Button);
        gameObject.SetActive(false);
    }
    #endregion
}
