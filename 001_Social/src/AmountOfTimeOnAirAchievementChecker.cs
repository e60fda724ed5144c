/*
 * Counts how often the player is reported airborne, keeps that count in player prefs, and reports
 * it as progress on the "A_Mile_High" achievement whenever the player lands; tutorial mode is
 * ignored.
 */
using UnityEngine;

public class AmountOfTimeOnAirAchievementChecker
{

    private static bool _firstTimeFlying = true;
    private const int DURATION_ON_AIR_REQUIRED_TO_GIVE_ACHIEVMENT = 9000;
    private static bool _isOnAir = false;
    private static int _flyingTime = 0;
    public static bool PlayerIsOnAir
    {
        get
        {
            return _isOnAir;
        }
        set
        {
            if (ArcadeTutorialManager.IsOnTutorialMode)
            {
                _isOnAir = false;
                return;
            }
            if (value)
            {
                PlayerIsFlying();
            }
            else if (!value && _isOnAir)
            {
                PlayerLanded();
            }
            _isOnAir = value;
        }
    }

    private static void PlayerIsFlying()
    {
        if (_firstTimeFlying)
        {
            _flyingTime = PBIngamePlayerPrefs.GetInt(PBIngamePlayerPrefs.PBIngameKey.FLYING_TIME, 0);
            _firstTimeFlying = false;
        }
        // Only a true set while already airborne adds one, so the first true after a landing
        // starts a flight without counting.
        if (_flyingTime != int.MaxValue && _isOnAir)
        {
            _flyingTime++;
        }
    }

    private static void PlayerLanded()
    {
        PBIngamePlayerPrefs.SetInt(PBIngamePlayerPrefs.PBIngameKey.FLYING_TIME, _flyingTime);
        // Progress is the percent of 9000 counted sets, capped at 100; for example 4500 gives 50.
        int points = Mathf.Min(_flyingTime * 100 / DURATION_ON_AIR_REQUIRED_TO_GIVE_ACHIEVMENT, 100);
        AchievementManager.Instance.RegisterAchievementProgress("A_Mile_High", points);
    }
}
