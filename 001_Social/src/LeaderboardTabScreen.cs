/*
 * Shows two leaderboards, bowling score and polar score, each a Leaderboard prefab placed at its
 * own reference transform. Start creates both boards. Each board builds its cells in its own
 * Start, so Update waits until both report StartFinished. Then it fills both boards from the
 * top-score lists of the device's game center wrapper. The _leaderBoardsWereInitialized flag makes
 * that fill happen only once.
 */
using UnityEngine;
using System.Collections.Generic;

using EmergentFramework.Social;

public class LeaderboardTabScreen : MonoBehaviour 
{
	public GameObject 	leaderBoardPrefab;
	public Transform 	polarScoreLeaderBoardReference;
	public Transform 	bowlingScoreLeaderBoardReference;
	
	protected Leaderboard 	_polarScoreLeaderBoard;
	protected Leaderboard 	_bowlingScoreLeaderBoard;
	
	protected bool			_leaderBoardsWereInitialized;
	
	public GameObject LeaderBoardPrefab
	{
		get{
			if(leaderBoardPrefab == null && LogManager.AllowsLog()){Debug.LogError("LeaderBoardPrefab is null in LeaderboardTabScreen");}
			return leaderBoardPrefab;
		}
	}
	
	protected Leaderboard PolarScoreLeaderBoard
	{
		get{
			if(_polarScoreLeaderBoard == null && LogManager.AllowsLog()){Debug.LogError("PolarScoreLeaderBoard is null in LeaderboardTabScreen!");}
			return _polarScoreLeaderBoard;
		}
		set{
			_polarScoreLeaderBoard = value;
		}
	}
	
	protected Leaderboard BowlingScoreLeaderBoard
	{
		get{
			if(_bowlingScoreLeaderBoard == null && LogManager.AllowsLog()){Debug.LogError("BowlingScoreLeaderBoard is null in LeaderboardTabScreen!");}
			return _bowlingScoreLeaderBoard;
		}
		set{
			_bowlingScoreLeaderBoard = value;
		}
	}
	
	// Use this for initialization
	void Start () 
	{	
		BowlingScoreLeaderBoard = InstantiateLeaderBoardAtPosition(bowlingScoreLeaderBoardReference.position, "bowling_score_leaderboard");
		PolarScoreLeaderBoard = InstantiateLeaderBoardAtPosition(polarScoreLeaderBoardReference.position, "polar_score_leaderboard");
	}
	
	void Update()
	{
		// The flag is tested first, so after the fill the two getters are no longer evaluated
		// every frame.
		if(!_leaderBoardsWereInitialized && PolarScoreLeaderBoard.StartFinished && BowlingScoreLeaderBoard.StartFinished)
		{
			
			// The flag is set before the wrapper lookup, so a failed lookup is logged once and
			// never retried.
			_leaderBoardsWereInitialized = true;
			// The explicit cast lets null through, but throws if the factory returns a different
			// wrapper type.
			AndroidGameCenterWrapper gameCenterWrapper = (AndroidGameCenterWrapper) GameCenterWrapperFactory.GetInstanceForCurrentDevice();
			if(gameCenterWrapper != null)
			{
				FillLeaderBoard(BowlingScoreLeaderBoard, gameCenterWrapper.BowlingScoreLeaderBoardManager.TopScores);
				FillLeaderBoard(PolarScoreLeaderBoard, gameCenterWrapper.PolarScoreLeaderBoardManager.TopScores);
			}
			else
			{
				if(LogManager.AllowsLog()){Debug.LogError("Couldn't get AndroidGameCenterWrapper from GameCenterWrapperFactory");}
			}
		}
	}
	
	protected Leaderboard InstantiateLeaderBoardAtPosition(Vector3 pPosition, string name)
	{
		GameObject leaderBoardInstance = (GameObject) Instantiate(LeaderBoardPrefab);
		Leaderboard board = null; 
		
		if(leaderBoardInstance != null)
		{
			board = leaderBoardInstance.GetComponent<Leaderboard>();
		}
		
		// This is null when instantiation fails or the prefab has no Leaderboard. The properties
		// then log an error whenever they are read.
		if(board == null)
		{
			if(LogManager.AllowsLog()){Debug.LogError("Couldn't instantiate leader board prefab");}
		}
		else
		{
			leaderBoardInstance.transform.position = pPosition;
			leaderBoardInstance.transform.parent = this.transform;
			leaderBoardInstance.transform.name = name;
		}
		
		return board;
	}
	
	private void FillLeaderBoard(Leaderboard leaderBoard, List<Pair<int, string>> data)
	{
		// Rows follow list order. Entries past leaderBoardSize are logged and dropped by
		// SetLeaderBoardEntry.
		for(int i=0; i < data.Count; i++)
		{
			// First is the score, and -1 marks an empty slot, shown as "No score yet!" with "-" as
			// its date. Second is the date text.
			if(data[i].First == -1)
			{
				leaderBoard.SetLeaderBoardEntry(i, "No score yet!", "-");
			}
			else
			{
				leaderBoard.SetLeaderBoardEntry(i, data[i].First.ToString(), data[i].Second.ToString());
			}
		}
	}
}
