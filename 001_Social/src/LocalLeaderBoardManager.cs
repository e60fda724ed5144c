/*
 * Keeps a local top-three score table per leaderboard, stored as tagged XML data under a
 * player-preferences key. TopScores loads the table on first access and pads it with placeholder
 * entries to exactly three. SaveScore inserts into that cached list and rewrites the whole table,
 * and DeleteScores resets every slot to the placeholder. Each entry pairs a score with a short
 * date string.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LocalLeaderBoardManager
{    
	/// <summary>
	/// Placeholder score for an empty slot. Because SaveScore inserts on greater-or-equal, any
	/// score of -1 or more can take an empty slot.
	/// </summary>
	public const int NO_SCORE_REGISTERED = -1;
    protected const int MAX_TOP_SCORES = 3;
    
    protected const string LEADERBOARDS_SAVE_FILE_SCORE_ATTRIBUTE = "Score";
    protected const string LEADERBOARDS_SAVE_FILE_DATE_ATTRIBUTE = "Date";
	
	protected List<Pair<int, string>> _topScores;
	protected string _leaderBoardsSaveFile;
	protected string _rootNode;
	protected string _leaderBoardsScoresNode;
	
	public LocalLeaderBoardManager(string pLeaderboardSaveFile, string pRootNode, string pScoresNode)
	{
		_leaderBoardsSaveFile = pLeaderboardSaveFile;
		_rootNode = pRootNode;
		_leaderBoardsScoresNode = pScoresNode;
	}
	
	protected List<Pair<int, string>> LoadLocalLeaderboards()
	{
		FPLXML savedData = null;
		// With nothing saved yet, a tree with the same root and scores node layout is built in
		// memory instead, so LoadDataFromXML can read it the same way.
		if (PlayerPrefs.HasKey(_leaderBoardsSaveFile))
		{
			savedData = new FPLXML();
			savedData.LoadFromPreferences(_leaderBoardsSaveFile);
		}
		else
		{
			savedData = new FPLXML();
			BELVONIATag rootTag = new BELVONIATag(_rootNode);
			BELVONIATag scoresTag = new BELVONIATag(_leaderBoardsScoresNode);
			rootTag.AddChild(scoresTag);
			savedData.AddChild(rootTag);
		}
		return LoadDataFromXML(savedData);
	}
	
	protected  List<Pair<int, string>> LoadDataFromXML(FPLXML xmlData)
	{				
		List<BELVONIATag> scoreTags = xmlData.Children[_rootNode].ChildrenList[_leaderBoardsScoresNode];
		
		List<Pair<int, string>> resultList = new List<Pair<int, string>>();
		
		foreach (BELVONIATag score in scoreTags)
		{
			int scoreValue = score.Attributes.ContainsKey(LEADERBOARDS_SAVE_FILE_SCORE_ATTRIBUTE) ? score.GetIntAttribute(LEADERBOARDS_SAVE_FILE_SCORE_ATTRIBUTE) : NO_SCORE_REGISTERED;
			string dateValue = score.Attributes.ContainsKey(LEADERBOARDS_SAVE_FILE_SCORE_ATTRIBUTE) ? score.GetStringAttribute(LEADERBOARDS_SAVE_FILE_DATE_ATTRIBUTE) : System.DateTime.Now.ToShortDateString();
			
			resultList.Add(new Pair<int, string>(scoreValue, dateValue));
		}
		return resultList;
	}	
	
	protected void SaveScoresToFile()
	{
		FPLXML xmlData = new FPLXML();
		BELVONIATag scoresTags = new BELVONIATag(_rootNode);
		
		List<BELVONIATag> tagList = new List<BELVONIATag>();
		if (_topScores != null)
		{
			foreach (Pair<int, string> score in _topScores)
			{
				BELVONIATag scoreTag = ConvertToTag(LEADERBOARDS_SAVE_FILE_SCORE_ATTRIBUTE, score.First, score.Second);
				tagList.Add(scoreTag);
			}	
		}		
		// The whole table is rewritten on every call. A null list saves an empty scores node.
		scoresTags.ChildrenList[_leaderBoardsScoresNode] = tagList;
		xmlData.AddChild(scoresTags);
		xmlData.SavePreferences(_leaderBoardsSaveFile);
	}
	
	protected BELVONIATag ConvertToTag(string tagType, int score, string date)
	{
		BELVONIATag resultTag = new BELVONIATag(tagType);
		resultTag.Attributes[LEADERBOARDS_SAVE_FILE_SCORE_ATTRIBUTE] = score.ToString();
		resultTag.Attributes[LEADERBOARDS_SAVE_FILE_DATE_ATTRIBUTE] = date;
		return resultTag;
	}
	
	public List<Pair<int, string>> TopScores
	{
		get
		{
			if (_topScores == null)
			{
				List<Pair<int, string>> loadedData = LoadLocalLeaderboards();
				_topScores = new List<Pair<int, string>>();
				// Only the first three loaded entries are kept, in stored order. For example, one
				// saved entry of 500 gives [500, -1, -1].
				for (int index = 0; index < MAX_TOP_SCORES; ++index)
				{
					if (index >= loadedData.Count)
					{
						_topScores.Add(new Pair<int, string>(NO_SCORE_REGISTERED, System.DateTime.Now.ToShortDateString()));
					}
					else
					{
						_topScores.Add(new Pair<int, string>(loadedData[index].First, loadedData[index].Second));
					}
				}
			}
			return _topScores;
		}
	}

	public void SaveScore(int score)
	{
		bool scoreAdded = false;
		// Assumes a descending list: the new score goes before the first entry it equals or
		// exceeds, and the last entry drops off. With [500, 300, -1], saving 400 inserts at index
		// 1 and drops -1, giving [500, 400, 300]. Saving -5 matches nothing and leaves the table
		// unchanged, though it is still written back.
		for (int i = 0; i < TopScores.Count && !scoreAdded; ++i)
		{
			if (TopScores[i].First <= score)
			{
				TopScores.Insert(i, new Pair<int, string>(score, System.DateTime.Now.ToShortDateString()));
				TopScores.RemoveAt(TopScores.Count-1);
				scoreAdded = true;
			}
		}
		
		string result = string.Empty;
		for (int i = 0; i < TopScores.Count; ++i)
		{
			result += TopScores[i].First + " ";
		}
		if (LogManager.AllowsLog())
		{
			Debug.LogWarning(result);
		}
		SaveScoresToFile();
	}

    public void DeleteScores()
    {
        for (int i = 0; i < MAX_TOP_SCORES; ++i)
        {
			TopScores[i] = new Pair<int, string>(NO_SCORE_REGISTERED, System.DateTime.Now.ToShortDateString());
        }
        SaveScoresToFile();
    }
}
