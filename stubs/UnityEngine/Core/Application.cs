// Stand-in for UnityEngine.Application (engine not available here): paths and platform come from
// EngineHost; LoadLevel goes through EngineHost's scene table.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        OSXWebPlayer = 3,
        OSXDashboardPlayer = 4,
        WindowsWebPlayer = 5,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
        English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic,
        Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese,
        Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, Unknown = 40, Hungarian = 18
    }

    public sealed class Application
    {
        internal static string _loadedLevelName = "";
        internal static int _loadedLevel = -1;

        /// <summary>
        /// These are settable fields with fixed defaults here; Unity's are read-only properties
        /// that report the device's network state and language.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage = SystemLanguage.English;

        public static string dataPath { get { return EngineHost.DataPath; } }
        public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }
        public static RuntimePlatform platform { get { return EngineHost.Platform; } }
        /// <summary>
        /// These values are fixed here; in the editor Unity gives isEditor as true, and isPlaying
        /// as false outside play mode.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isLoadingLevel { get { return EngineHost.IsLoadingLevel; } }
        public static string loadedLevelName { get { return _loadedLevelName; } }
        public static int loadedLevel { get { return _loadedLevel; } }

        public static void LoadLevel(string pName)
        {
            EngineHost.RequestLevel(pName);
        }

        public static void LoadLevel(int pIndex)
        {
            EngineHost.RequestLevel(EngineHost.SceneName(pIndex) ?? pIndex.ToString());
        }

        public static AsyncOperation LoadLevelAsync(string pName)
        {
            return EngineHost.RequestLevel(pName);
        }

        /// <summary>
        /// This only logs the address; Unity opens it through the system.
        /// </summary>
        public static void OpenURL(string pUrl)
        {
            Debug.Log("OpenURL: " + pUrl);
        }

        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }
    }
}
