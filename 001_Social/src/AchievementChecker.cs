using System;
using UnityEngine;

/// <summary>
/// Just a helper class to add regular checks as related achievments
/// </summary>

public class AchievementChecker
{
    private const int DURATION_REQUIRED_FOR_GIVE_STOPPING_ACHIEVMENT = 90;
    private bool _verbose = false;
    private Character _mainCharacter = null;
    public Character MainCharacter
    {
        set
        {
            _mainCharacter = value;
        }

        get
        {
            return _mainCharacter;
        }
    }

    public ArcadeCharacter GetArcadeCharacter()
    {
        return _mainCharacter as ArcadeCharacter;
    }

    /// <summary>
    /// Check achievements all at once. Useful because these checks are O(n)
    /// </summary>
    public void ArcadeCheck()
    {
        // Without a main character no arcade checks run.
        if (_mainCharacter == null)
        {
            return;
        }

        CheckWhatUnicornDoes();
        CheckFor3secondsPin();
    }

    private void PrintMessage(String message)
    {
        if (_verbose && UnityEngine.Debug.isDebugBuild && LogManager.AllowsLog())
        {
            Debug.Log(message);
        }
    }

    /// <summary>
    /// Check triger for "ah what unicorn does?" achievment,
    /// 1 POINT
    /// </summary>
    private void CheckWhatUnicornDoes()
    {
        if (!ArcadeTutorialManager.IsOnTutorialMode)
        {
            PrintMessage("Checking what unicorn does achievement");
            bool snowballUsed = _mainCharacter.HasDoneEvent(Character.GameEvent.SNOWBALL_BOOST_USED);
            if (snowballUsed)
            {
                // Progress 100 gives the full achievement in one step.
                AchievementManager.Instance.RegisterAchievementProgress("Rainbows_And_Glitter", 100);
            }
            PrintMessage("*************");
        }
    }

    /// <summary>
    /// Checks for 1 POINT achievement: "Stoppin". This achievement is given when the total shot duration
    /// stays within the limit and at least one pin was dropped.
    /// </summary>
    private void CheckFor3secondsPin()
    {
        if (!ArcadeTutorialManager.IsOnTutorialMode)
        {
            PrintMessage("Checking stoppin  achievement");
            // Direct cast: the main character must be an ArcadeCharacter here.
            ArcadeCharacter character = (ArcadeCharacter)_mainCharacter;
            int totalTimer = character.TotalShotDurationCounter;
            // The limit of 90 is inclusive, and at least one pin must have dropped.
            if (totalTimer <= DURATION_REQUIRED_FOR_GIVE_STOPPING_ACHIEVMENT && ArcadePinManager.Instance.DroppedPins > 0)
            {
                AchievementManager.Instance.RegisterAchievementProgress("Stoppin", 100);
            }
            PrintMessage("*************");
        }
    }

    public void CheckTeslaAchievements()
    {
        if (!ArcadeTutorialManager.IsOnTutorialMode)
        {
            PrintMessage("Checking for chain reaction achievement");
            int counter = 0;
            // GetArcadeCharacter uses "as", so a non-arcade or missing character just skips the
            // check.
            ArcadeCharacter ch = GetArcadeCharacter();
            //Checks that we have the current character with the tesla boost,
            if (ch != null)
            {
                foreach (ArcadePinSet item in ch.HitPinSets.Values)
                {
                    // Counts only live pin sets that the power affected.
                    if (item && item.gameObject != null && item.AffectedByPower)
                    {
                        counter += 1;
                    }
                }
                Boost boost = ch.CurrentPowerUp;
                // Counts matter only while TESLA is the current power-up. Three sets award
                // Chain_Reaction; four or more award both achievements.
                if (boost != null && boost.boostID == Character.POWERUPS_TYPE.TESLA)
                {
                    if (counter >= 3)
                    {
                        AchievementManager.Instance.RegisterAchievementProgress("Chain_Reaction", 100);
                    }
                    if (counter >= 4)
                    {
                        AchievementManager.Instance.RegisterAchievementProgress("Good_Gas_Mileage", 100);
                    }
                }
            }
            PrintMessage("*************");
        }
    }
}
