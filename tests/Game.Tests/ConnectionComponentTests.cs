/*
 * PBConnectionComponentManager is tested with PBIngamePlayerPrefsConnectionComponent loaders. Each
 * loader is registered as an active component, and then StartLoadingAllComponents runs with a
 * callback that sets a flag when loading completes. One test saves stats, clears them and
 * relaunches, so the loader must bring them back. The other test disables one loader so it never
 * finishes, and checks that the manager cancels it at its timeout and still completes.
 */
using System;
using UnityEngine;
using Xunit;

// The loaders of the boot path (PBConnectionComponentManager) and the in-game stats they read.
public class ConnectionComponentTests
{
    /// <summary>
    /// Gives each loader its own GameObject and registers it with the manager; both tests do this
    /// before StartLoadingAllComponents.
    /// </summary>
    private static PBIngamePlayerPrefsConnectionComponent AddLoader(PBConnectionComponentManager pManager)
    {
        PBIngamePlayerPrefsConnectionComponent loader = new GameObject("loader").AddComponent<PBIngamePlayerPrefsConnectionComponent>();
        pManager.AddActiveComponent(loader);
        return loader;
    }

    [Fact]
    public void StatsSavedInOneLaunchAreReadByTheLoaderInTheNext()
    {
        GameRun.Fresh();
        PBIngamePlayerPrefs.SetInt(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_IGLOOS_DESTROYED, 4);
        PBIngamePlayerPrefs.SetFloat(PBIngamePlayerPrefs.PBIngameKey.FLYING_TIME, 2.5f);
        PBIngamePlayerPrefs.Save();
        // Clearing after the save means the values read later have to come from what the save
        // stored.
        PBIngamePlayerPrefs.DeleteAll();

        GameRun.Relaunch();
        PBConnectionComponentManager manager = new GameObject("loaders").AddComponent<PBConnectionComponentManager>();
        PBIngamePlayerPrefsConnectionComponent loader = AddLoader(manager);
        bool allLoaded = false;
        manager.StartLoadingAllComponents(() => allLoaded = true);
        EngineHost.Run(0.2f);

        Assert.True(allLoaded);
        // A destroyed Unity object compares equal to null, so this checks that the loader was
        // destroyed.
        Assert.True(loader == null, "a finished loader is destroyed");
        Assert.Equal(4, PBIngamePlayerPrefs.GetInt(PBIngamePlayerPrefs.PBIngameKey.NUMBER_OF_IGLOOS_DESTROYED, 0));
        Assert.Equal(2.5f, PBIngamePlayerPrefs.GetFloat(PBIngamePlayerPrefs.PBIngameKey.FLYING_TIME, 0f));
        // FLYING_TIME was stored as a float, so reading it as an int gives the default 0.
        Assert.Equal(0, PBIngamePlayerPrefs.GetInt(PBIngamePlayerPrefs.PBIngameKey.FLYING_TIME, 0));
    }

    [Fact]
    public void ALoaderThatNeverFinishesIsCancelledAtItsTimeoutAndLoadingStillCompletes()
    {
        GameRun.Fresh();
        PBConnectionComponentManager manager = new GameObject("loaders").AddComponent<PBConnectionComponentManager>();
        AddLoader(manager);
        PBIngamePlayerPrefsConnectionComponent stuck = AddLoader(manager);
        stuck.enabled = false;
        bool allLoaded = false;
        manager.StartLoadingAllComponents(() => allLoaded = true);

        // The timeout falls between 9 and 10.5 seconds: loading is still unfinished at 9 and
        // complete by 10.5.
        EngineHost.Run(9f);
        Assert.False(allLoaded);
        EngineHost.Run(1.5f);
        Assert.True(allLoaded);
        Assert.True(stuck.Cancelled);
    }
}
