/*
 * Lists the players in a multiplayer room with their kills and deaths in red and blue team grids.
 * Awake collects the ChatUserRow components already placed under each grid into fixed 20-slot
 * arrays. Init resets every slot, then fills rows in order from each Photon player's custom
 * properties.
 */
using UnityEngine;

public class UserListPanel : MonoBehaviour 
{
    public Transform redGridTr;
    public Transform blueGridTr;
    public GameObject rowPrefab;	

	public ChatUserRow[] redRows;
	public ChatUserRow[] blueRows;
    private void Awake()
    {
        // add empty rows
        redRows = new ChatUserRow[20];
        blueRows = new ChatUserRow[20];
        int _idx = 0;
        foreach(Transform _row in redGridTr.transform)
        {
            redRows[_idx] = _row.GetComponent<ChatUserRow>();            
            _idx ++;
        }
        _idx = 0;
        foreach(Transform _row in blueGridTr.transform)
        {
            blueRows[_idx] = _row.GetComponent<ChatUserRow>();
            _idx ++;
        }
    }

	public void Init(PhotonPlayer[] players)
	{
        // Reset
        int _rowIdx = 0;
        for(_rowIdx = 0; _rowIdx < redRows.Length; _rowIdx ++)
        {
            redRows[_rowIdx].Reset();
        }
        for(_rowIdx = 0; _rowIdx < blueRows.Length; _rowIdx ++)
        {
            blueRows[_rowIdx].Reset();
        }

		int _kill = 0, _death = 0;
        string _userName = null;
        string _curTeamName = Team.RED.ToString();
        int _sameNameIdx = 0;
        int _redUserIdx = 0;
        int _blueUserIdx = 0;
        for(int _playerIdx = 0; _playerIdx < players.Length; _playerIdx ++)
        {
            PhotonPlayer _player = players[_playerIdx];
            _userName = _player.name;
		
            // Players with a null name are skipped and don't use up a row.
            if(_userName == null)
                continue;

            // The team, kill and death custom properties must be strings, and kill and death must
            // parse as integers; otherwise the cast or int.Parse throws.
            _curTeamName = (string)_player.customProperties["team"];
            _kill = int.Parse((string)_player.customProperties["kill"]);
            _death = int.Parse((string)_player.customProperties["death"]);

            // Any team value other than BLUE's name, including an unknown one, goes to the red
            // list.
            if(_curTeamName.Equals(Team.BLUE.ToString()))
            {
                blueRows[_blueUserIdx].Init(_userName, _kill, _death);
                _blueUserIdx ++;
            }
            else
            {
                redRows[_redUserIdx].Init(_userName, _kill, _death);
                _redUserIdx ++;
            }
		}
	}
}
