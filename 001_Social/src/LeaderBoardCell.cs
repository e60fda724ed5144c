/*
 * One leaderboard row that exposes its score and date labels as string properties. Each get or set
 * first logs an error when the label reference is unset.
 */
using UnityEngine;

public class LeaderBoardCell : MonoBehaviour 
{
	public BELVONIAText dateText;
	public BELVONIAText scoreText;
	
	public string ScoreText
	{
		get{
			if(scoreText == null && LogManager.AllowsLog()){Debug.LogError("Score text is null in LeaderBoardCell !");}
			return scoreText.Text;
		}
		
		set{
			if(scoreText == null && LogManager.AllowsLog()){Debug.LogError("Score text is null in LeaderBoardCell !");}
			scoreText.Text = value;
		}
	}
	
	public string DateText
	{
		get{
			if(dateText == null && LogManager.AllowsLog()){Debug.LogError("Date text is null in LeaderBoardCell !");}
			return dateText.Text;
		}
		
		set{
			if(dateText == null && LogManager.AllowsLog()){Debug.LogError("Date text is null in LeaderBoardCell !");}
			dateText.Text = value;
		}
	}
}
