/*
 * Wraps each entry point of the native GameBoost library in a public instance method. Each method
 * forwards its arguments unchanged to a private DllImport declaration and hands back the result.
 * The library name has no prefix or extension, so the runtime finds the platform's file for it
 * when a method is first called. Code reaches the methods only through the static Instance, since
 * the constructor is private and the class keeps no other state.
 */
using System;
using System.Runtime.InteropServices;

namespace ValdeFen.GameBoost
{
  /// <summary>
  /// The native GameBoost library's entry points (libGameBoost), reached through Instance.
  /// </summary>
  public class NativeMethodsHelper
  {
    /// <summary>
    /// Every DllImport below uses this constant, so renaming the native library means changing only
    /// this one value.
    /// </summary>
    private const string LibraryName = "GameBoost";

    /// <summary>
    /// Built once when the class is initialized and never replaced, since the field is readonly.
    /// </summary>
    public static readonly NativeMethodsHelper Instance = new NativeMethodsHelper();

    /// <summary>
    /// Being private, it keeps any second helper from being made outside the class.
    /// </summary>
    NativeMethodsHelper()
    {
    }

    #region Entry points
    public void GameBoost_NOP() { NOP(); }
    public void GameBoost_Unity_Init(Int32 isMac) { Unity_Init(isMac); }
    /// <summary>
    /// Each string is passed together with a separate Int32 length parameter; the wrapper forwards
    /// both exactly as the caller gives them.
    /// </summary>
    public void GameBoost_Unity_SetPlatformData(String osVersion, Int32 osVersionLength, String cpu, Int32 cpuLength, Int64 tenthsGHz, Int32 largestWidth, Int32 largestHeight, String applicationVersion, Int32 applicationVersionLength) { Unity_SetPlatformData(osVersion, osVersionLength, cpu, cpuLength, tenthsGHz, largestWidth, largestHeight, applicationVersion, applicationVersionLength); }
    public void GameBoost_SetPlatformLanguage(String language, Int32 languageLength) { SetPlatformLanguage(language, languageLength); }
    public void GameBoost_SetPlatformCountry(String country, Int32 countryLength) { SetPlatformCountry(country, countryLength); }
    public void GameBoost_SetPlatformTimeZoneMs(Int32 timeZoneMs) { SetPlatformTimeZoneMs(timeZoneMs); }
    /// <summary>
    /// Takes the same language, country and time-zone values as the three setters above, plus a
    /// directory, an app id, a SKU and init flags. It returns the native Int32 result unchanged.
    /// </summary>
    public Int32 GameBoost_Unity_BeginSession(String directory, Int32 directoryLength, String wtAppID, Int32 wtAppIDLength, String SKU, Int32 SKULength, Int32 initFlags, String language, Int32 languageLength, String country, Int32 countryLength, Int32 timeZoneMs) { return Unity_BeginSession(directory, directoryLength, wtAppID, wtAppIDLength, SKU, SKULength, initFlags, language, languageLength, country, countryLength, timeZoneMs); }
    public Int32 GameBoost_Unity_EndSession() { return Unity_EndSession(); }
    /// <summary>
    /// Returns the native pointer as it is; nothing here reads, copies or frees the memory it
    /// points to.
    /// </summary>
    public IntPtr GameBoost_InGameMessaging_GetMessageForEvent(String _event, Int32 eventLength) { return InGameMessaging_GetMessageForEvent(_event, eventLength); }
    public IntPtr GameBoost_InGameMessaging_NotifyImageClicked(Int32 imageIndex, Int32 imageX, Int32 imageY) { return InGameMessaging_NotifyImageClicked(imageIndex, imageX, imageY); }
    /// <summary>
    /// Takes back a pointer of the kind the click notification above returns.
    /// </summary>
    public void GameBoost_InGameMessaging_FreeClickResult(IntPtr clickResult) { InGameMessaging_FreeClickResult(clickResult); }
    public Int32 GameBoost_InGameMessaging_NotifyMessageClosed() { return InGameMessaging_NotifyMessageClosed(); }
    public Int32 GameBoost_Unity_RegisterForNotifications(String notificationTypes, Int32 notificationTypesLength) { return Unity_RegisterForNotifications(notificationTypes, notificationTypesLength); }
    /// Next queued callback record (fields split by '\x1f', name first), or zero when none.
    public IntPtr GameBoost_Unity_PollCallback() { return Unity_PollCallback(); }
    #endregion

    #region Native
    /// <summary>
    /// Each declaration binds by EntryPoint to the exported GameBoost_ symbol, so the private C#
    /// names can drop the prefix without changing what is called.
    /// </summary>
    [DllImport(LibraryName, EntryPoint = "GameBoost_NOP")] static extern void NOP();
    [DllImport(LibraryName, EntryPoint = "GameBoost_Unity_Init")] static extern void Unity_Init(Int32 isMac);
    [DllImport(LibraryName, EntryPoint = "GameBoost_Unity_SetPlatformData")] static extern void Unity_SetPlatformData(String osVersion, Int32 osVersionLength, String cpu, Int32 cpuLength, Int64 tenthsGHz, Int32 largestWidth, Int32 largestHeight, String applicationVersion, Int32 applicationVersionLength);
    [DllImport(LibraryName, EntryPoint = "GameBoost_SetPlatformLanguage")] static extern void SetPlatformLanguage(String language, Int32 languageLength);
    [DllImport(LibraryName, EntryPoint = "GameBoost_SetPlatformCountry")] static extern void SetPlatformCountry(String country, Int32 countryLength);
    [DllImport(LibraryName, EntryPoint = "GameBoost_SetPlatformTimeZoneMs")] static extern void SetPlatformTimeZoneMs(Int32 timeZoneMs);
    [DllImport(LibraryName, EntryPoint = "GameBoost_Unity_BeginSession")] static extern Int32 Unity_BeginSession(String directory, Int32 directoryLength, String wtAppID, Int32 wtAppIDLength, String SKU, Int32 SKULength, Int32 initFlags, String language, Int32 languageLength, String country, Int32 countryLength, Int32 timeZoneMs);
    [DllImport(LibraryName, EntryPoint = "GameBoost_Unity_EndSession")] static extern Int32 Unity_EndSession();
    [DllImport(LibraryName, EntryPoint = "GameBoost_InGameMessaging_GetMessageForEvent")] static extern IntPtr InGameMessaging_GetMessageForEvent(String _event, Int32 eventLength);
    [DllImport(LibraryName, EntryPoint = "GameBoost_InGameMessaging_NotifyImageClicked")] static extern IntPtr InGameMessaging_NotifyImageClicked(Int32 imageIndex, Int32 imageX, Int32 imageY);
    [DllImport(LibraryName, EntryPoint = "GameBoost_InGameMessaging_FreeClickResult")] static extern void InGameMessaging_FreeClickResult(IntPtr clickResult);
    [DllImport(LibraryName, EntryPoint = "GameBoost_InGameMessaging_NotifyMessageClosed")] static extern Int32 InGameMessaging_NotifyMessageClosed();
    [DllImport(LibraryName, EntryPoint = "GameBoost_Unity_RegisterForNotifications")] static extern Int32 Unity_RegisterForNotifications(String notificationTypes, Int32 notificationTypesLength);
    /// <summary>
    /// GameBoostCallbackHandler turns the pointer this returns into a string with
    /// Marshal.PtrToStringUTF8.
    /// </summary>
    [DllImport(LibraryName, EntryPoint = "GameBoost_Unity_PollCallback")] static extern IntPtr Unity_PollCallback();
    #endregion
  }
}
