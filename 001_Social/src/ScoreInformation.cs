/*
 * Points paired with a display label for one scoring action, ordered by points so lists of them
 * can be sorted.
 */
using System;
using UnityEngine;

public class ScoreInformation : IComparable {
    public ScoreInformation(int pPoints, string pUserFriendlyScoreType) {
        // Bad input is only logged when logging is allowed; the values are stored anyway.
        if (pPoints < 0 || pUserFriendlyScoreType == null) {
            if (LogManager.AllowsLog()) { Debug.LogError ("Invalid points or score type received");}
        }
        Points = pPoints;
        UserFriendlyScoreType = pUserFriendlyScoreType;
    }

    // Points for this action
    public int Points { get; protected set;}
    // Type of bonus
    // This value is for UserFriendly display.
    public string UserFriendlyScoreType { get; protected set; }
    
    #region IComparable implementation
        public int CompareTo (object obj)
        {
            // Null and objects of other types both rank below this instance.
            if (obj == null) {
                return 1;
            }
            ScoreInformation otherScoreInformation = obj as ScoreInformation;
        
            if (otherScoreInformation != null) {
                // Sorts ascending by points, so 5 against 10 gives a negative result.
                return this.Points.CompareTo (otherScoreInformation.Points);
            } else {
                return 1;
            }
        }
    #endregion
}
