// Stand-in for the engine's platform types (engine not available here); plain: no Java side and no game service, calls do nothing.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string pClassName, params object[] pArgs)
        {
        }

        public void Call(string pMethodName, params object[] pArgs)
        {
        }

        public void CallStatic(string pMethodName, params object[] pArgs)
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string pClassName) : base(pClassName)
        {
        }
    }

    public static class Social
    {
        // No user is signed in to a game service here, so the report fails.
        public static void ReportProgress(string pAchievementId, double pProgress, Action<bool> pCallback)
        {
            if (pCallback != null)
            {
                pCallback(false);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
    }
}
