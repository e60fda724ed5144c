// Stand-in for UnityEngine.SystemInfo (engine not available here): a plain Android phone whose
// unique identifier is derived from this machine's name, so it stays the same between runs.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public sealed class SystemInfo
    {
        private static string _deviceUniqueIdentifier;

        public static string deviceModel { get { return "Stand-in Phone"; } }
        public static string operatingSystem { get { return "Android OS 4.4.2 / API-19 (stand-in)"; } }

        public static string deviceUniqueIdentifier
        {
            get
            {
                if (_deviceUniqueIdentifier == null)
                {
                    byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
                    _deviceUniqueIdentifier = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return _deviceUniqueIdentifier;
            }
        }
    }
}
