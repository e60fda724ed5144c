// Stand-in for UnityEngine.Screen and its types (engine not available here): a landscape phone
// screen whose size the host sets through EngineHost; the values the game sets are kept.
namespace UnityEngine
{
    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        Landscape = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public struct Resolution
    {
        internal int _width;
        internal int _height;

        public int width { get { return _width; } }
        public int height { get { return _height; } }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public sealed class Screen
    {
        internal const int DEFAULT_WIDTH = 1280;
        internal const int DEFAULT_HEIGHT = 720;

        internal static int _width = DEFAULT_WIDTH;
        internal static int _height = DEFAULT_HEIGHT;
        private static ScreenOrientation _orientation = ScreenOrientation.LandscapeLeft;
        private static int _sleepTimeout = SleepTimeout.SystemSetting;
        private static bool _lockCursor;

        public static int width { get { return _width; } }
        public static int height { get { return _height; } }

        // A phone has one mode: the current size.
        public static Resolution[] resolutions
        {
            get { return new Resolution[] { new Resolution { _width = _width, _height = _height } }; }
        }

        public static ScreenOrientation orientation
        {
            get { return _orientation; }
            // Only stores the value: width and height stay as they are, whereas Unity turns the
            // screen to the new orientation.
            set { _orientation = value; }
        }

        public static int sleepTimeout
        {
            get { return _sleepTimeout; }
            // Only stores the value, whereas Unity applies it to how soon the device's screen
            // dims.
            set { _sleepTimeout = value; }
        }

        public static bool lockCursor
        {
            get { return _lockCursor; }
            set { _lockCursor = value; }
        }

        internal static void Forget()
        {
            _width = DEFAULT_WIDTH;
            _height = DEFAULT_HEIGHT;
            _orientation = ScreenOrientation.LandscapeLeft;
            _sleepTimeout = SleepTimeout.SystemSetting;
            _lockCursor = false;
        }
    }
}
