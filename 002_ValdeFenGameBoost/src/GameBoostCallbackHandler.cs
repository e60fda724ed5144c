/*
 * Empties the native GameBoost callback queue once per frame and turns each queued record into a
 * C# event, so subscribers run on Unity's main thread inside Update. Each record is one UTF-8
 * string whose fields are separated by the ASCII unit separator, with the callback name first.
 * Names not listed in the switch are skipped without error.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

namespace ValdeFen.GameBoost
{
  /// <summary>
  /// Raises the native side's callbacks as events, on the main thread, from Update.
  /// </summary>
  public class GameBoostCallbackHandler : MonoBehaviour
  {
    /// <summary>
    /// How the installed version stands against the best version the service knows.
    /// </summary>
    public enum EGameBoostAppVersionComparison
    {
      UNKNOWN = 0,
      INSTALLED_VERSION_IS_OLDER,
      INSTALLED_VERSION_IS_SAME,
      INSTALLED_VERSION_IS_NEWER
    }

    public event Action<bool, Dictionary<string, string>> SecureConfigsFoundEvent;
    public event Action<bool, string, string, EGameBoostAppVersionComparison, string, string> AppVersionFoundEvent;
    public event Action<string, string, string, string, string> PushNotificationReceivedEvent;
    public event Action InGameMessagingMessageClosingEvent;

    /// <summary>
    /// Delivers every callback the native side has queued since the last call.
    /// </summary>
    public void Update()
    {
      if (!GameBoostPlugin.PlatformSupported) {
        return;
      }

      IntPtr callbackPtr;
      // Polling repeats until the native side returns a zero pointer, so a single frame delivers
      // the whole backlog.
      while ((callbackPtr = NativeMethodsHelper.Instance.GameBoost_Unity_PollCallback()) != IntPtr.Zero) {
        string[] fields = Marshal.PtrToStringUTF8(callbackPtr).Split('\x1f');
        switch (fields[0]) {
        case "SecureConfigsFound":
          Dictionary<string, string> configs = new Dictionary<string, string>();
          // The fields after the success flag come in key/value pairs. For example, name, 1, a, x,
          // b gives {a: x}, and the unpaired b is dropped.
          for (int i = 2; i + 1 < fields.Length; i += 2) {
            configs[fields[i]] = fields[i + 1];
          }
          if (SecureConfigsFoundEvent != null) {
            // Only the text "1" counts as success; any other flag value is read as false.
            SecureConfigsFoundEvent(fields[1] == "1", configs);
          }
          break;
        case "AppVersionFound":
          if (AppVersionFoundEvent != null) {
            // The fifth field is parsed as the enum's number, so 2 reads as
            // INSTALLED_VERSION_IS_SAME.
            AppVersionFoundEvent(fields[1] == "1", fields[2], fields[3], (EGameBoostAppVersionComparison)int.Parse(fields[4]), fields[5], fields[6]);
          }
          break;
        case "PushNotificationReceived":
          if (PushNotificationReceivedEvent != null) {
            PushNotificationReceivedEvent(fields[1], fields[2], fields[3], fields[4], fields[5]);
          }
          break;
        case "InGameMessagingMessageClosing":
          if (InGameMessagingMessageClosingEvent != null) {
            InGameMessagingMessageClosingEvent();
          }
          break;
        }
      }
    }
  }
}
