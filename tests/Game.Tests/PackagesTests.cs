/*
 * Checks downloadable packages and the starting language. The class is its own DLC listener: it
 * registers with DownloadablePackagesManager and feeds a bundle configuration message built from
 * the JSON, and the package list comes back through PackageDownloadFinished. The first test then
 * downloads the listed levels bundle from a local GameServer and reads its saved version back. The
 * second test starts the first scene with the system language set to French.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Downloadable packages (the package list from the DLC message, a levels bundle from the server
// stand-in) and the language the game picks from the system language.
public class PackagesTests : DLCPackageDataHandler
{
    /// <summary>
    /// The test expects this package's levelsVersion "2" back as the saved bundle version.
    /// </summary>
    private const string PACKAGES = "{\"packages\":[{\"id\":\"p2\",\"name\":\"Arctic\",\"levelsBundleURL\":\"http://127.0.0.1:38080/bundles/levels/p2/p2Levels.unity3d\",\"imageURL\":\"\",\"levelsVersion\":\"2\",\"minCompatibleAppVersion\":\"1.0\"}]}";
    /// <summary>
    /// The test reads this right after MessageFromData, so it relies on the listener being called
    /// during that call.
    /// </summary>
    private List<PackageData> _listed;

    public void PackageDownloadFinished(List<PackageData> data)
    {
        _listed = data;
    }

    // The saved bundle versions are read again from PlayerPrefs, as at the next launch.
    private static void Forget(System.Type pType, string pField)
    {
        // GetField returns null for a wrong name, so a misspelt field fails here with a
        // NullReferenceException.
        pType.GetField(pField, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
    }

    [Fact]
    public void APackageDownloadedFromTheServerReachesItsListenerAndIsSavedAsDownloaded()
    {
        GameRun.Fresh();
        GameServer server = SceneTable.StartServer();
        // Registering comes before the message, or the package list has no listener.
        DownloadablePackagesManager.Instance.RequestDLCPackagesData(this);
        new GameStateModifierMessageFactory().MessageFromData("sc-bundle-configuration", FPLMiniJsonExtensions.hashtableFromJson(PACKAGES));
        PackageData package = _listed[0];

        AssetBundle bundle = null;
        DownloadablePackagesManager.Instance.DownloadBundleWithURL(package.LevelsBundleURL, package.LevelsVersion, b => bundle = b);
        bool finished = GameRun.RunUntil(() => bundle != null, 20f);
        // The server stops before the asserts, so a failed assert leaves no server running.
        server.Stop();

        Assert.True(finished, string.Join("\n", GameRun.Log));
        Assert.NotNull(bundle.Load("Levels") as TextAsset);
        Forget(typeof(AssetBundleDownloader), "_savedBundles");
        // The cache was cleared, so this 2 must come from PlayerPrefs.
        Assert.Equal(2, AssetBundleDownloader.GetSavedBundleVersion(package.LevelsBundleURL));
    }

    [Fact]
    public void AnUnsupportedSystemLanguageStartsInEnglish()
    {
        GameRun.Fresh();
        SceneTable.Register();
        GameServer server = SceneTable.StartServer();
        Application.systemLanguage = SystemLanguage.French;
        try
        {
            GameController.language = null;
            EngineHost.LoadFirstScene(SceneTable.FIRST_SCENE);
            Assert.True(GameRun.RunUntil(() => GameController.language != null, 10f), string.Join("\n", GameRun.Log));
            // With French unsupported, the localizer falls back to English, while
            // GameController.language still keeps French.
            Assert.Equal("English", BELVONIALocalizer.CurrentLanguage);
            Assert.Equal("French", GameController.language);
        }
        finally
        {
            // Restored in finally so later tests start from English.
            Application.systemLanguage = SystemLanguage.English;
            server.Stop();
        }
    }
}
