/*
 * Builds a column of leaderBoardSize cells on Start. Callers then set or read each row's score and
 * date by zero-based position. StartFinished becomes true only after every cell exists, so callers
 * poll it before writing entries. A position out of range is logged and ignored, and the getters
 * return an empty string for it.
 */
using UnityEngine;

public class Leaderboard : MonoBehaviour 
{
	/// <summary>
	/// Negative, so each cell sits 0.3 units below the one before it. For example, with three cells
	/// starting at y = 1, the cells are at 1, 0.7 and 0.4.
	/// </summary>
	private const float VERTICAL_SPACE_BETWEEN_LEADER_BOARD_CELLS = -0.3f;
	
	public GameObject 		leaderBoardCellPrefab;
	public int				leaderBoardSize;
	
	protected LeaderBoardCell[] leaderBoardCell;
	
	protected bool _startFinished;
	
	public GameObject LeaderBoardCellPrefab
	{
		get{
			if(leaderBoardCellPrefab == null && LogManager.AllowsLog()){Debug.LogError("LeaderBoardCellPrefab is null in Leaderboard!");}
			return leaderBoardCellPrefab;
		}
	}
	
	public int LeaderBoardSize
	{
		get{return leaderBoardSize;}
	}
	
	public bool StartFinished
	{
		get{return _startFinished;}
	}
		
	// Use this for initialization
	void Start () 
	{
		Vector3 currentPosition = this.transform.position;
		leaderBoardCell = new LeaderBoardCell[leaderBoardSize];
		for(int i=0; i < leaderBoardSize; i++)
		{
			GameObject leaderBoardCellInstance = (GameObject)Instantiate(LeaderBoardCellPrefab);
			leaderBoardCellInstance.transform.position = currentPosition;
			leaderBoardCellInstance.transform.parent = this.transform;
			// Names are one-based: index 0 is named "leaderboard_cell_1".
			leaderBoardCellInstance.name = "leaderboard_cell_" + (i + 1);
			
			leaderBoardCell[i] = leaderBoardCellInstance.GetComponent<LeaderBoardCell>();
			currentPosition = new Vector3(currentPosition.x, currentPosition.y + VERTICAL_SPACE_BETWEEN_LEADER_BOARD_CELLS, currentPosition.z);
		}
		
		_startFinished = true;
	}
	
	public void SetLeaderBoardEntry(int position, string score, string date)
	{
		if(ValidPosition(position))
		{
			leaderBoardCell[position].ScoreText = score;
			leaderBoardCell[position].DateText = date;
		}
		else
		{
			if(LogManager.AllowsLog())
			{
				Debug.LogError("Invalid position received at SetLeaderBoardEntry " + position);
			}
		}
	}
	
	public string GetLeaderBoardCellScore(int position)
	{
		if(ValidPosition(position))
		{
			return leaderBoardCell[position].ScoreText;
		}
		else
		{
			if(LogManager.AllowsLog()){Debug.LogError("Invalid position received at GetLeaderBoardCellScore " + position);}
		}
		return string.Empty;
	}
	
	public string GetLeaderBoardCellDate(int position)
	{
		if(ValidPosition(position))
		{
			return leaderBoardCell[position].DateText;
		}
		else
		{
			if(LogManager.AllowsLog()){Debug.LogError("Invalid position received at GetLeaderBoardCellDate " + position);}
		}
		return string.Empty;
	}
	
	private bool ValidPosition(int position)
	{
		// The valid positions are 0 to leaderBoardSize - 1, the size of the array built in Start.
		return position >= 0 && position < leaderBoardCell.Length;
	}
}
