/*
 * Reports gameplay, session, purchase, screen and award events to the analytics tracker, building
 * one TrackerAction per event. Start resolves a device id: it either waits for the UDIDReceiver
 * callback to deliver it to SetUDID, or it uses the Unity device identifier directly. It then
 * initializes the Tracker and defers StartTracking until the inventory's ready list runs it. Every
 * event goes through Track, which stamps the shared visitor and session dimensions before the
 * event's own fields are added and the action is sent. The level methods share the fields for the
 * current level, its start time and its restart count, and the launch, session and per-level play
 * counts are kept in prefs-backed properties.
 */
using System;
using System.Linq;
using UnityEngine;
using ValdeFen.Analytics;

public class RealArcadeAnalyticsTracking : EmptyArcadeAnalyticsTracking
{
    /// <summary>
    /// How the next level was entered. TrackRestartLevel, TrackNextLevel and TrackLevelSelected set
    /// it, and it is sent through ToString as the origin dimension when the level starts, so
    /// renaming a member changes the reported value.
    /// </summary>
    private enum LevelStartMode
    {
        LEVEL_SELECT,
        RESTART,
        NEXT_LEVEL
    }

    private enum PurchaseResult
    {
        Successfull,
        Cancelled,
        OutOfCoins
    }

    /// <summary>
    /// Event categories, passed as the first argument of Track.
    /// </summary>
    private const string APPLICATION = "Application";
    private const string GAME_SESSION = "GameSession";
    private const string BUNDLES = "Bundles";
    private const string LEVEL = "Level";
    private const string PURCHASE = "PurchaseScreen";
    private const string ITEM_USED = "ItemUsed";
    private const string SCREEN = "Screen";
    private const string AWARD = "Award";
    private const string CRATE = "Crate";
	/// <summary>
	/// Placeholder sent as the level start name and id on application and session start, when no
	/// level is known yet.
	/// </summary>
	private const string UNK = "UNK";

    private const string SUFFIX = "_AAT";
	private const string LAUNCH_APP_TIMES = "lauchAppTimes_AAT";

    private const string ACHIEVEMENT = "Achievement";
	private const string UNDEF = "undefined";
	private const float UNDEFF = 0f;
	
	private const string TRACKER_URL = "http://analytics.valdefen.com/DataTracker.aspx";
	private const string APPLICATION_NAME = "polar_bowler";
	private const string PARTNER_NAME = "wt_studio";

    /// <summary>
    /// Distributor label, read in Start and sent as both the affiliate and the channel visitor
    /// dimension.
    /// </summary>
    private string _distributor { get; set;}

    private LevelStartMode _levelStartMode;
    private string _udid;
    private UDIDReceiver _udidReceiver;

    private float _startUsageTime;

    /// <summary>
    /// _lastLevelData outlives the end of a level and feeds LevelName and LevelFileName for later
    /// events. _currentLevelData is cleared in TrackLevelEnd and marks a level in progress, so a
    /// second end call or a tube use outside a level sends nothing.
    /// </summary>
    private LevelData _lastLevelData;
    private LevelData _currentLevelData;
    /// <summary>
    /// Counts consecutive starts of the same level id and is reset to 0 when a different level
    /// starts.
    /// </summary>
    private int _levelRestarts;
    /// <summary>
    /// Reset on each level start and reported as shots on the bonus-shot screen event.
    /// </summary>
    private int _shotsTaken;

    /// <summary>
    /// Guards TrackSessionEnded, so a session end, and the level end it forces, is sent at most
    /// once per started session.
    /// </summary>
    private bool _sessionStarted;
    private int _sessionLevelsPlayed;
    /// <summary>
    /// Levels ended while the slide control scheme was selected; reset when a session starts.
    /// </summary>
    private int _alternateControlLevels;

    private float _levelStartTime;

    /// <summary>
    /// Set when an extra shot is bought and reported as usedbonusshot on level end and score. It is
    /// cleared only when a session starts, so it stays true for later levels in the same session.
    /// </summary>
    private bool _extraShotsPurchased;
    private string _tubePurchaseSource;
    private string _coinPurchaseSource;
    private string _cratePurchaseSource;
    private string _tubeBundleId;

    private bool _tubePurchaseInProgress;

    private Character.POWERUPS_TYPE _purchasedTube;

    private bool _paused;

    private InventoryManager _inventory;

    /// <summary>
    /// Per-level play counts keyed by level file name and stored as doubles.
    /// </summary>
    private PrefsHash playCounters = new PrefsHash("LEVEL_PLAY_COUNTERS");
    /// <summary>
    /// launchTimes goes up on each application start and sessionCount on each session start, and
    /// many events report them.
    /// </summary>
    private PrefsProperty launchTimes = new PrefsProperty("LAUNCH_TIMES", 0);
    private PrefsProperty sessionCount = new PrefsProperty("SESSION_COUNT", 0);

    /// <summary>
    /// Runs from InventoryManager's InventoryReady list, so the session start event can read the
    /// coin balance; the application start is sent before the session start.
    /// </summary>
    private void StartTracking()
    {
        TrackStartApplication();
        TrackSessionStarted();
    }

    private int GetPlayCounter(string levelId)
    {
        // A level with no entry counts as 0, and the stored double is truncated to int.
        return (int) playCounters.value.ReadOrDefault(levelId, 0d);
    }

    private void IncreasePlayCounter(string levelId)
    {
        // Reads, increments and saves at once, so the count persists; a level with a stored 2 is
        // written back as 3.
        var count = playCounters.value.ReadOrDefault(levelId, 0d);
        playCounters.value[levelId] = count + 1;
        playCounters.Save();
    }

    /// <summary>
    /// Returns the authenticated player's alias, or "not_logged_in" when the player is not
    /// authenticated or the alias is null. The wrapper is fetched on every call, and Track calls
    /// this for every event.
    /// </summary>
    private string GetGameCenterID()
    {
        string gameCenterId = "not_logged_in";
        GameCenterWrapper gcWrapper = GameCenterWrapperFactory.GetInstanceForCurrentDevice();

        if(gcWrapper.IsPlayerAuthenticated())
        {
            string playerAlias = gcWrapper.GetPlayerAlias();
            if(playerAlias != null)
            {
                gameCenterId = playerAlias;
            }
            if(LogManager.AllowsLog())
                Debug.Log("gamecenteralias, player authenticated");
        }
        
        return gameCenterId;
    }

    public override string GetUDID()
    {
        return _udid;
    }

    private void InitializeTracker(string pUDID)
    {
        Debug.Log("Analytics: Initialize Tracker");
        
        // A new random session id is made on each initialization, and an exception from
        // Tracker.Initialize is only logged, so startup continues.
        try {
            Guid sid = Guid.NewGuid();
            Tracker.Initialize(TRACKER_URL, APPLICATION_NAME, PARTNER_NAME, pUDID, sid.ToString());	
        } catch(Exception e) {
	        if(LogManager.AllowsLog())
                Debug.LogWarning(e.ToString());
        }
		
        if(LogManager.AllowsLog())
            Debug.Log("UDID: " + _udid);

        if(LogManager.AllowsLog())
            Debug.Log("ALIAS: " + GetGameCenterID());
    }

    private bool InTutorial
    {
        get { return ArcadeTutorialManager.IsOnTutorialMode; }
    }

    private float CoinBalance
	{
		  get { return InventoryManager.Singleton.GetPlayerCoins(); }
    }

    public override void Start()
    {
        _distributor = ArcadeAnalyticsTrackingDefinitions.AnalyticsDistributor;
        _inventory = InventoryManager.Singleton;

        _startUsageTime = Time.time;

        //We use an auxiliar object since we dont want the thing to fail in pc
        GameObject udidAuxObject = new GameObject("analytics_tracker_pf");
        _udidReceiver = udidAuxObject.AddComponent<UDIDReceiver>();
        // Disabling the helper object calls TrackExitApplication, which also closes any open
        // session.
        _udidReceiver.Disabled += TrackExitApplication;

        // When OpenUDID is available the id arrives later through udidReceived, so tracker
        // initialization waits for SetUDID; otherwise the Unity device identifier is used at once.
        if(OpenUDIDBinding.OpenUDID())
        {
            _udidReceiver.udidReceived += SetUDID;
            Debug.Log("Analytics: Wait for UDID");
        }
        else
        {
            _udid = SystemInfo.deviceUniqueIdentifier;
            InitializeTracker(_udid);
            InventoryManager.Singleton.InventoryReady.Add(StartTracking);
        }
    }

    /// <summary>
    /// Callback for the receiver's udidReceived; it does the same setup as the fallback branch of
    /// Start, and each call adds StartTracking to the ready list again.
    /// </summary>
    public void SetUDID(string pUdid)
    {
        _udid = pUdid;
        InitializeTracker(_udid);
        InventoryManager.Singleton.InventoryReady.Add(StartTracking);
        Debug.Log("Analytics: UDID: " + pUdid);
    }

    /// <summary>
    /// Pausing ends the session and resuming starts a new one, so sessionCount counts foreground
    /// periods.
    /// </summary>
    public override void OnApplicationPause(bool pPause)
    {
        if (pPause)
        {
            HandleFocusLost();
        }
        else
        {
            HandleFocusGained();
        }
    }

    /// <summary>
    /// Set on pause so that a resume with no pause before it does not start a second session.
    /// </summary>
    private bool applicationSentToBackground = false;

    private void HandleFocusLost()
    {
        applicationSentToBackground = true;

        TrackSessionEnded();
    }

    private void HandleFocusGained()
    {
        if (applicationSentToBackground)
        {
            TrackSessionStarted();
            applicationSentToBackground = false;
        }
    }

    /// <summary>
    /// Builds one TrackerAction, adds the visitor and session dimensions every event carries, lets
    /// the caller add its own fields, then sends. The callback runs synchronously before Send, so
    /// values it reads, such as the coin balance or level name, are taken at call time.
    /// </summary>
    private void Track(string pCategory, string pAction, Action<TrackerAction> action)
    {
        var distributor = _distributor;

        var ta = new TrackerAction(pCategory, pAction);
        ta.AddVisitorDimension("osv", SystemInfo.operatingSystem);
        ta.AddVisitorDimension("seed_key", configPackId());
        ta.AddVisitorDimension("affiliate", distributor);
        ta.AddVisitorDimension("channel", _distributor);
        ta.AddVisitorDimension("model", SystemInfo.deviceModel);
        ta.AddSessionDimension("plid", GetGameCenterID());
        ta.AddSessionDimension("game_version", BuildDefinitions.AppVersion);

        action(ta);
        ta.Send();
    }

    /// <summary>
    /// Creates a GoogleAction whose game_version is the version string with the dots removed,
    /// parsed as an integer; "1.2.3" becomes 123, and a string that still fails to parse sends 0.
    /// The action is returned unsent.
    /// </summary>
    private GoogleAction GTrack(string pCategory, string pAction)
    {
        var ga = new GoogleAction(pCategory, pAction);
        var version = BuildDefinitions.AppVersion.Replace(".", string.Empty);
        int iValue;
        if (int.TryParse(version, out iValue))
        {
            ga.AddValue("game_version", iValue);
        }
        else
        {
            ga.AddValue("game_version", 0);
        }

        return ga;
    }

    #region Event tracking

    /// <summary>
    /// The notification type that launched the app, or "none" when the binding returns null or
    /// empty.
    /// </summary>
    private string GetLaunchType()
    {
        string notificationType = LaunchNotificationsBinding.GetNotificationType();
        return string.IsNullOrEmpty(notificationType) ? "none" : notificationType;
    }

    private void TrackStartApplication()
	{
        if(LogManager.AllowsLog())
		    Debug.Log("Analytics: App Start");

        // Incremented before the event is built, so launchcount includes this launch.
        launchTimes.value++;
        
		Track(APPLICATION, "Start", ta =>
		{
				ta.AddDimension("levelstartname", UNK);
				ta.AddDimension("levelstartid", UNK);

				ta.AddMeasure("launchcount", launchTimes.value);
            ta.AddDimension("launchtype", this.GetLaunchType());
        });
	}

    private void TrackExitApplication()
    {
        // Ending the session first makes the session and level end events go out before the
        // application end.
        TrackSessionEnded();

        if(LogManager.AllowsLog())
            Debug.Log("Analytics: App End");

        Track(APPLICATION, "End", ta =>
        {
            ta.AddDimension("levelstopname", LevelName);
            ta.AddDimension("levelstopid", LevelFileName);

            // Seconds since Start, from Time.time.
            ta.AddMeasure("usage", Time.time - _startUsageTime);
            ta.AddMeasure("launchcount", launchTimes.value);
        });
    }

    /// <summary>
    /// For a level still in progress it forces a failed level end with no stats, then sends the
    /// session end.
    /// </summary>
    public override void TrackSessionEnded()
    {
        if (_sessionStarted)
        {
            if (LogManager.AllowsLog())
            {
                Debug.Log("Analytics: session end");
            }

            _sessionStarted = false;

            TrackLevelEnd(false);

            Track(GAME_SESSION, "End", ta =>
            {
                ta.AddDimension("levelstopname", LevelName);
                ta.AddDimension("levelstopid", LevelFileName);

                ta.AddMeasure("coinbalance", CoinBalance);
                ta.AddMeasure("sessioncount", sessionCount.value);
                // Measured from _startUsageTime, which is set once in Start.
                ta.AddMeasure("sessiontime", Time.time - _startUsageTime);
            });
        }
    }

    private void TrackSessionStarted()
    {
        if (LogManager.AllowsLog())
        {
            Debug.Log("Analytics: session start");
        }

        // Counting and flag setting come before the event, so sessioncount includes this session.
        sessionCount.value++;

        _sessionStarted = true;

        _extraShotsPurchased = false;
        _sessionLevelsPlayed = 0;
        _alternateControlLevels = 0;

        Track(GAME_SESSION, "Start", ta =>
        {
            ta.AddDimension("levelstartname", UNK);
            ta.AddDimension("levelstartid", UNK);

            ta.AddMeasure("coinbalance", CoinBalance);
            ta.AddMeasure("sessioncount", sessionCount.value);
            ta.AddDimension("launchtype", this.GetLaunchType());
        });
    }

    /// <summary>
    /// These three setters only record the start mode; the next TrackLevelStart sends the event.
    /// </summary>
    public override void TrackRestartLevel()
    {
        _levelStartMode = LevelStartMode.RESTART;
    }

    public override void TrackNextLevel()
    {
        _levelStartMode = LevelStartMode.NEXT_LEVEL;
    }

    public override void TrackLevelSelected()
    {
        _levelStartMode = LevelStartMode.LEVEL_SELECT;
    }

    public override void TrackLevelStart(LevelData pLevelData)
    {
        // The same level id as the previous start counts as a restart, and any other level resets
        // the restart count and adds one level played. Starting A, A, B gives restarts 0, 1, 0 and
        // two levels played, because _lastLevelData is kept across level ends.
        if (_lastLevelData != null && _lastLevelData.LevelId == pLevelData.LevelId)
        {
            _levelRestarts++;
        }
        else
        {
            _levelRestarts = 0;
            _sessionLevelsPlayed++;
        }

        Debug.Log("Level Start");
        TrackStartNewLevel(pLevelData);
    }

    private void TrackStartNewLevel(LevelData pLevelData)
    {
        if (LogManager.AllowsLog())
        {
            Debug.Log("Analytics: Level Start");
        }

        // Stars stored for this level in the player's package status, read before the attempt.
        PlayerPackageStatus playerPackageStatus = PlayerPackageStatusManager.Instance.PlayerPackageStatusForPackageWithId(pLevelData.PackageId);
        int playerStars = playerPackageStatus.LevelStatusForLevelWithId(pLevelData.LevelId).Stars;

        _currentLevelData = pLevelData;
        // Setting _lastLevelData before the event makes LevelName and LevelFileName refer to the
        // new level.
        _lastLevelData = _currentLevelData;
        _shotsTaken = 0;
        _levelStartTime = Time.time;
        // Raised before the event, so playcounter includes this play.
        IncreasePlayCounter(LevelFileName);

        Track(LEVEL, "Start", ta =>
        {
            ta.AddDimension("level", LevelName);
            ta.AddDimension("levelid", LevelFileName);
            ta.AddDimension("origin", _levelStartMode.ToString());

            ta.AddMeasure("stars", playerStars);
            ta.AddMeasure("coinbalance", CoinBalance);
            ta.AddMeasure("sessioncount", sessionCount.value);
            ta.AddMeasure("restartcounter", _levelRestarts);
            ta.AddMeasure("playcounter", GetPlayCounter(LevelFileName));
        });
    }

    /// <summary>
    /// Does nothing unless a level is in progress, and clears _currentLevelData at the end so only
    /// the first end per start is sent. With null levelStats, stars is 0 and no score event
    /// follows.
    /// </summary>
    public override void TrackLevelEnd(bool passed, PlayerStats levelStats = null)
    {
        if (_currentLevelData != null)
        {
            if (LogManager.AllowsLog())
            {
                Debug.Log("Analytics: Level End");
            }

            // The level counts toward alternate-control levels when ANY_PLACE_SLIDE is the
            // selected scheme at end time.
            if (HudControlsScreen.selectedControl == HudControlsScreen.ControlsScheme.ANY_PLACE_SLIDE)
                _alternateControlLevels++;

            var starsWon = 0;
            if (levelStats != null)
            {
                starsWon = levelStats.Stars;
            }

            Track(LEVEL, "End", ta =>
            {
                ta.AddDimension("level", LevelName);
                ta.AddDimension("levelid", LevelFileName);
                ta.AddDimension("pass", passed.ToString());
                ta.AddDimension("usedbonusshot", _extraShotsPurchased.ToString());

                ta.AddMeasure("stars", starsWon);
                ta.AddMeasure("coinbalance", CoinBalance);
                ta.AddMeasure("timespent", Time.time - _levelStartTime);
                ta.AddMeasure("sessioncount", sessionCount.value);
                ta.AddMeasure("playcounter", launchTimes.value);
            });

            TrackLevelScore(levelStats, passed);

            _currentLevelData = null;
        }
    }

    /// <summary>
    /// Sends pins, score and shots from the stats. It is skipped when stats are null, as on the
    /// forced end from TrackSessionEnded.
    /// </summary>
    private void TrackLevelScore(PlayerStats levelStats, bool passed)
    {
        if (levelStats != null)
        {
            Track(LEVEL, "Score", ta =>
            {
                ta.AddDimension("level", LevelName);
                ta.AddDimension("levelid", LevelFileName);
                ta.AddDimension("pass", passed.ToString());
                ta.AddDimension("usedbonusshot", _extraShotsPurchased.ToString());

                ta.AddMeasure("pins", levelStats.DroppedPins);
                ta.AddMeasure("score", levelStats.TotalScore);
                ta.AddMeasure("shots", levelStats.NumberOfShotsMade);
                ta.AddMeasure("sessioncount", sessionCount.value);
                ta.AddMeasure("playcounter", launchTimes.value);
            });
        }
    }

    public override void TrackExtraShotPurchase(int price, float secondsLeft)
    {
        // Marks the session as having bought an extra shot before the purchase is reported.
        _extraShotsPurchased = true;

        Track(ITEM_USED, "BonusShot", ta =>
        {
            ta.AddDimension("level", LevelName);
            ta.AddDimension("levelid", LevelFileName);

            ta.AddMeasure("coinbalance", CoinBalance);
            ta.AddMeasure("bonusshotcost", price);
            ta.AddMeasure("sessioncount", sessionCount.value);
            ta.AddMeasure("secondsleft", secondsLeft);
        });
    }

    public override void TrackScreenBonusShot(int cost, float percPinsDropped)
    {
        Track(SCREEN, "BonusShot", ta =>
        {
            ta.AddDimension("level", LevelName);
            ta.AddDimension("levelid", LevelFileName);

            ta.AddMeasure("coinbalance", CoinBalance);
            ta.AddMeasure("cost", cost);
            ta.AddMeasure("shots", _shotsTaken);
            ta.AddMeasure("pins%", percPinsDropped);
        });
    }

    public override void TrackTubePurchaseCompleted(Character.POWERUPS_TYPE pTubeId, bool pSpecialDeal, int priceInCoins, int amount)
    {
        Track(PURCHASE, "Tubes", ta =>
        {
			// The source is the name of the screen shown when the purchase completes.
			ta.AddDimension("source", FindSource());
            ta.AddDimension("lastlevel", LevelName);
            ta.AddDimension("lastlevelid", LevelFileName);
            ta.AddDimension("specialdeal", pSpecialDeal.ToString());
            ta.AddDimension("id", TubeName(pTubeId));

            ta.AddMeasure("priceincoins", priceInCoins);
            ta.AddMeasure("coinbalance", CoinBalance);
            ta.AddMeasure("amount", amount);
        });
    }

    /// <summary>
    /// Sends the same fields as TrackTubePurchaseCompleted under the action name Tubes-Automatic.
    /// </summary>
    public override void TrackTubeAutoPurchaseCompleted(Character.POWERUPS_TYPE pTubeId, bool pSpecialDeal, int priceInCoins, int amount)
    {
        Track(PURCHASE, "Tubes-Automatic", ta =>
        {
            ta.AddDimension("source", FindSource());
            ta.AddDimension("lastlevel", LevelName);
            ta.AddDimension("lastlevelid", LevelFileName);
            ta.AddDimension("specialdeal", pSpecialDeal.ToString());
            ta.AddDimension("id", TubeName(pTubeId));

            ta.AddMeasure("priceincoins", priceInCoins);
            ta.AddMeasure("coinbalance", CoinBalance);
            ta.AddMeasure("amount", amount);
        });
    }

    public override void TrackCoinPurchaseCompleted(string pStoreId, float usd, int amount, bool specialDeal)
    {
        Track(PURCHASE, "Coins", ta =>
        {
			ta.AddDimension("source", FindSource());
            ta.AddDimension("lastLevel", LevelName);
            ta.AddDimension("lastlevelid", LevelFileName);
            ta.AddDimension("specialdeal", specialDeal.ToString());
            ta.AddDimension("apple_id", pStoreId);

            ta.AddMeasure("usd", usd);
            ta.AddMeasure("coinbalance", CoinBalance);
            ta.AddMeasure("amount", amount);
        });
    }

    /// <summary>
    /// Sends the same fields as TrackCoinPurchaseCompleted under the action name CoinsQuickBuy.
    /// </summary>
    public override void TrackQuickCoinPurchaseCompleted(string pStoreId, float usd, int amount, bool specialDeal)
    {
        Track(PURCHASE, "CoinsQuickBuy", ta =>
        {
            ta.AddDimension("source", FindSource());
            ta.AddDimension("lastLevel", LevelName);
            ta.AddDimension("lastlevelid", LevelFileName);
            ta.AddDimension("specialdeal", specialDeal.ToString());
            ta.AddDimension("apple_id", pStoreId);

            ta.AddMeasure("usd", usd);
            ta.AddMeasure("coinbalance", CoinBalance);
            ta.AddMeasure("amount", amount);
        });
    }

    public override void TrackCratePurchaseCompleted(string pStoreId, float usd, bool pSpecialDeal, int amount)
    {
        Track(PURCHASE, "Crates", ta =>
        {
			ta.AddDimension("source", FindSource());
            ta.AddDimension("lastlevel", LevelName);
            ta.AddDimension("lastlevelid", LevelFileName);
            ta.AddDimension("specialdeal", pSpecialDeal.ToString());
            ta.AddDimension("apple_id", pStoreId);

            ta.AddMeasure("usd", usd);
            ta.AddMeasure("coinbalance", CoinBalance);
            ta.AddMeasure("amount", amount);
        });
    }

    public override void TrackAchievementComplete(string pAchievementName, string pAchievementId)
    {
        Track(ACHIEVEMENT, "Earned", ta =>
        {
            ta.AddDimension("ach_name", pAchievementName);
            ta.AddDimension("ach_id", pAchievementId);
            ta.AddDimension("level", LevelName);
            ta.AddDimension("levelid", LevelFileName);
        });
    }

    public override void TrackEnteredStoreScreen()
    {
        Track(SCREEN, "EnteredStore", ta =>
        {
            // The origin is the name of the previous screen.
            ta.AddDimension("origin", FindSourcePrevious());

            ta.AddMeasure("coinbalance", CoinBalance);
            ta.AddMeasure("sessioncount", sessionCount.value);
        });
    }

    public override void TrackEnteredCoinPopupScreen()
    {
        Track(SCREEN, "CoinQuickBuy", ta =>
        {
            ta.AddDimension("origin", FindSourcePrevious());
            ta.AddDimension("lastlevel", LevelName);
            ta.AddDimension("lastlevelid", LevelFileName);

            ta.AddMeasure("coinbalance", CoinBalance);
            ta.AddMeasure("sessioncount", sessionCount.value);
        });
    }

    public override void TractEnteredAchievementsScreen()
    {
        var playerAchievements = AchievementManager.Instance.PlayerAchievements.Values;
        // Counts completed achievements by adding 1 for each completed entry before the event is
        // built.
        int numberOfAchievementsCompleted = playerAchievements.Sum(achData => achData.Completed() ? 1 : 0);
        Track(SCREEN, "Achievements", ta =>
        {
            ta.AddMeasure("sessioncount", sessionCount.value);
            ta.AddMeasure("achcount", numberOfAchievementsCompleted);
        });
    }

    public override void TrackEnteredBrandBoostScreen()
    {
        Track(SCREEN, "Brandboost", ta =>
        {
            ta.AddDimension("origin", FindSourcePrevious());
            ta.AddDimension("lastlevel", LevelName);
            ta.AddDimension("lastlevelid", LevelFileName);
        });
    }

    public override void TrackTubeUsed(Character.POWERUPS_TYPE pTube)
    {
        // Ignored when no level is in progress.
        if(_currentLevelData != null)
        {
            var tubeName = TubeName(pTube);

            Track(ITEM_USED, "TubeUsed", ta =>
            {
                ta.AddDimension("tubename", tubeName);
                ta.AddDimension("tubeid", pTube.ToString());
                ta.AddDimension("level", LevelName);
                ta.AddDimension("levelid", LevelFileName);

                // The inventory amount at the moment the event is built.
                ta.AddMeasure("numtubes", InventoryManager.Singleton.GetBoostAmount(pTube));
                ta.AddMeasure("sessioncount", sessionCount.value);
            });
        }
    }

    public override void TrackCrateCollected()
    {
        Track(CRATE, "Collect", ta =>
        {
            ta.AddDimension("level", LevelName);
            ta.AddDimension("levelid", LevelFileName);

            ta.AddMeasure("coinbalance", CoinBalance);
            ta.AddMeasure("sessioncount", sessionCount.value);
        });
    }

    public override void TrackCrateOpenedWithTube(Character.POWERUPS_TYPE type, int amount)
    {
        Track(CRATE, "Open", ta =>
        {
            ta.AddDimension("level", LevelName);
            ta.AddDimension("levelid", LevelFileName);

            ta.AddDimension("currencyname", "Tube");
            ta.AddDimension("currencyid", type.ToString());

            ta.AddMeasure("amount", amount);
            ta.AddMeasure("numtubes", InventoryManager.Singleton.GetBoostAmount(type));
        });
    }

    public override void TrackCrateOpenedWithCoins(int amount)
    {
        // Shares the Open action with tube openings; the currencyname dimension tells them apart.
        Track(CRATE, "Open", ta =>
        {
            ta.AddDimension("level", LevelName);
            ta.AddDimension("levelid", LevelFileName);
            ta.AddDimension("currencyname", "Coins");

            ta.AddMeasure("amount", amount);
        });
    }

    public override void TrackAwardTube(Character.POWERUPS_TYPE type, int amount, string reason)
    {
        // All three award methods share the Bonus action, and the currency dimension tells them
        // apart.
        Track(AWARD, "Bonus", ta =>
        {
            ta.AddDimension("awardreason", reason);
            ta.AddDimension("currency", "Tubes");
            ta.AddDimension("currencyname", type.ToString());

            ta.AddMeasure("coinbalance", CoinBalance);
            ta.AddMeasure("amountawarded", amount);
            ta.AddMeasure("amountowned", InventoryManager.Singleton.GetBoostAmount(type));
        });
    }

    public override void TrackAwardCoins(int amount, string reason)
    {
        Track(AWARD, "Bonus", ta =>
        {
            ta.AddDimension("awardreason", reason);
            ta.AddDimension("currency", "Coins");

            ta.AddMeasure("coinbalance", CoinBalance);
            ta.AddMeasure("amountawarded", amount);
        });
    }

    public override void TrackAwardCrate(int amount, string reason)
    {
        Track(AWARD, "Bonus", ta =>
        {
            ta.AddDimension("awardreason", reason);
            ta.AddDimension("currency", "Crates");

            ta.AddMeasure("coinbalance", CoinBalance);
            ta.AddMeasure("amountawarded", amount);
        });
    }

	#endregion

	#region Utils

    private string configPackId()
    {
        // Configuration pack name stored in PlayerPrefs under the enum key's string form, with
        // default_pack when the key is absent.
        return PlayerPrefs.GetString(string.Empty + DebugPanel.PREF_KEY.CONFIGURATION_PACK_USED, "default_pack");
    }

    /// <summary>
    /// NONE maps to "normal". Other types use the boost's info text with spaces removed and
    /// lower-cased, so "Fire Ball" becomes "fireball".
    /// </summary>
    private string TubeName(Character.POWERUPS_TYPE pTube)
    {
        if(pTube == Character.POWERUPS_TYPE.NONE)
            return "normal";

        return _inventory.GetBoost(pTube).info.Replace(" ", string.Empty).ToLower();
    }

    private string FindSource()
    {
        // Name of the screen shown at the moment of the call.
        return MenuManager.ScreenBeingDisplayed.screenName;
    }

    private string FindSourcePrevious()
    {
        return MenuManager.PreviousScreenId.screenName;
    }

	#endregion

	#region struct accessors

    /// <summary>
    /// Name of the most recently started level, or "None" before any level starts; it keeps the
    /// last level after that level ends.
    /// </summary>
    private String LevelName
    {
        get
        {
            if (_lastLevelData != null)
            {
                return _lastLevelData.Name;
            }

            return "None";
        }
    }

    private String LevelFileName
    {
        get
        {
            if (_lastLevelData != null)
            {
                return _lastLevelData.FileName;
            }

            return "None";
        }
    }

	#endregion
}
