/*
 * Wraps the native GameBoost library for Unity by turning its integer result codes into .NET
 * exceptions and copying its struct results into managed values. The public methods run only when
 * PlatformSupported is true, which requires a probe call into the library to succeed. BeginSession
 * sends Unity init, platform data and locale details before starting the native session. Instance
 * lazily builds one shared plugin, which finds or creates a persistent callback-handler object.
 * Session start and end pump that handler through CallbackHandler.Update before HandleResultCode
 * checks the result, so queued callbacks are dispatched even when the check then throws.
 */
using System;
using System.IO;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine;

namespace ValdeFen.GameBoost
{
  public class GameBoostPlugin
  {
    /// <summary>
    /// Numeric values are exchanged with native code as plain ints, so each member's value must
    /// match the native side; values are grouped by high bits, with 0x0001xxxx for message serving,
    /// 0x0002xxxx for the vault, 0x00027xxx for the in-game messaging client and 0x0003xxxx for
    /// network errors.
    /// </summary>
    public enum ResultCode : int
    {
      Success = 0,

      // general errors that can be encountered by both native code, and this shim
      UnknownError = 1,
      UnknownServerError = 2,
      InvalidAuth = 3,
      UsernameAlreadyRegistered = 4,
      InvalidServerResponse = 5,
      InvalidRequest = 6,
      OutOfRange = 7,
      NullArgument = 8,
      InvalidArgument = 9,
      BadString = 10,
      NotBegun = 11,
      AlreadyBegun = 12,
      NotAllowed = 13,
      TooMuchData = 14,
      FileAccessError = 15,

      // message serving
      ServerChanged = 0x00012002,
      DataAbsent = 0x00010001,
      EmptyCache = 0x00011001,
      NoCacheFile = 0x00011002,
      CacheFileError = 0x00011003,
      CorruptCache = 0x00011004,
      OldCache = 0x00011005,
      ServerCorrupt = 0x00012001,

      // vault
      NoSuchVaultRecord = 0x00020001,
      VaultNotInitialized = 0x00020002,

      // in-game messaging client
      NoMessage = 0x00027001,
      BadClick = 0x00027002,

      // network
      UnknownNetworkError = 0x00030001,
      UnknownDNSError = 0x00030002,
      HTTPError = 0x00030003,
      InvalidAddress = 0x00030004,
      InvalidSocket = 0x00030005,
      ConnectionAborted = 0x00030006,
      ConnectionReset = 0x00030007,
      ConnectionRefused = 0x00030008,
      HostNotFound = 0x00030009,
      NoAddressFound = 0x0003000a,
      NetworkInterfaceNotFound = 0x0003000b,
      MalformedHTTPMessage = 0x0003000c,
      MalformedMultipartMessage = 0x0003000d,
      WebsocketError = 0x0003000e
    }

    /// <summary>
    /// Thrown by HandleResultCode for codes that have no more specific mapping, such as
    /// ServerChanged or ConnectionReset; the message is the enum name, or the bare number for an
    /// int with no matching member.
    /// </summary>
    public class GameBoostException : Exception
    {
      public GameBoostException(ResultCode resultCode)
        : base(resultCode.ToString())
      {
        this.ResultCode = resultCode;
      }

      private ResultCode ResultCode { set; get; }
    }

    // forward structs to native code

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
      public struct InGameMessagingMessage
    {
      /// <summary>
      /// Laid out sequentially with one-byte packing to mirror the native struct; images points to
      /// imageCount consecutive InGameMessagingMessageImage records in native memory.
      /// </summary>
      public IntPtr images;
      public int imageCount;
    }

    /// <summary>
    /// Each record describes one size variant of a message; filename is marshalled from an ANSI
    /// char pointer and arrives with its length, and backdropColorARGB packs alpha, red, green and
    /// blue into one int, from the high byte to the low byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
      public struct InGameMessagingMessageImage
    {
      public int width;
      public int height;
      public int backdropColorARGB;
      [MarshalAs(UnmanagedType.LPStr)]
      public String filename;
      public int filenameLength;
    }

    /// <summary>
    /// Copied out of native memory by InGameMessaging_NotifyImageClicked; both strings are
    /// marshalled from ANSI char pointers, each with its length.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
      public struct InGameMessagingClickResult
    {
      public int resultCode;
      [MarshalAs(UnmanagedType.LPStr)]
      public String action;
      public int actionLength;
      [MarshalAs(UnmanagedType.LPStr)]
      public String data;
      public int dataLength;
    }

    /// <summary>
    /// Reached only through Instance; it reuses a GameBoostCallbackHandler object left by an
    /// earlier scene, or creates one marked DontDestroyOnLoad so it survives scene loads, and
    /// attaches the handler component when it is missing.
    /// </summary>
    GameBoostPlugin()
    {
      GameObject callbackHandlerObject = GameObject.Find("GameBoostCallbackHandler");
      if (callbackHandlerObject == null)
      {
        callbackHandlerObject = new GameObject("GameBoostCallbackHandler");
        GameObject.DontDestroyOnLoad(callbackHandlerObject);
      }

      Component callbackHandlerComponent = callbackHandlerObject.GetComponent(typeof(GameBoostCallbackHandler));
      if (callbackHandlerComponent == null)
      {
        callbackHandlerComponent = callbackHandlerObject.AddComponent<GameBoostCallbackHandler>();
      }

      _callbackHandler = (GameBoostCallbackHandler)callbackHandlerComponent;
    }

    /// <summary>
    /// Guards singleton creation in Instance.
    /// </summary>
    private static readonly System.Object padlock = new System.Object();
    private static bool initializedPlatformSupported = false;
    private static bool platformSupported = false;
    /// By calling a native method in the DLL, if it is missing, this is how
    /// we verify if the platform is supported or not. This can be used to
    /// disable GameBoost so that the game can run on unsupported platforms.
    public static bool PlatformSupported
    {
      get {
        // The probe runs once; a failure such as a missing DLL or entry point is caught, logged
        // and leaves the cached value false, and both outcomes set the initialized flag so later
        // reads skip the native call.
        if (!initializedPlatformSupported) {
          try {
            NativeMethodsHelper.Instance.GameBoost_NOP();
            platformSupported = true;
          } catch (Exception e) {
            Debug.LogError("Platform not supported or GameBoost Dll not found. Disabling C# support for GameBoost: " + e.ToString());
          }

          initializedPlatformSupported = true;
        }

        return platformSupported;
      }
    }

    private static GameBoostPlugin _singleton;
    /// <summary>
    /// Creation happens under padlock, so concurrent first reads construct only one plugin.
    /// </summary>
    public static GameBoostPlugin Instance
    {
      get
      {
        lock (padlock)
        {
          if (_singleton == null)
          {
            _singleton = new GameBoostPlugin();
          }
          return _singleton;
        }
      }
    }

    /// <summary>
    /// GameBoostCallbackHandler component.
    /// </summary>
    private GameBoostCallbackHandler _callbackHandler;
    /// <summary>
    /// Exposes the component that session calls pump with Update and that InGameMessageHelper
    /// subscribes to for close events.
    /// </summary>
    public GameBoostCallbackHandler CallbackHandler
    {
      get { return _callbackHandler; }
    }

    /// <summary>
    /// Initialize the GameBoost subsystem.
    /// http://docs.unity3d.com/ScriptReference/Application-persistentDataPath.html is recommended for writeableDirectory
    /// </summary>
    public void BeginSession(String directory, String wtAppID, String SKU, Int32 InitFlags, String overrideLanguage, String overrideCountry, Int32 overrideTimeZoneMs)
    {
      // On unsupported platforms the call is a silent no-op, so games can keep calling it.
      if (!PlatformSupported) {
        return;
      }

      // The native init receives 1 for both the macOS editor and the macOS player, and 0
      // everywhere else.
      Int32 isMac = 0;
      // The flag passed to native init is set for the macOS editor and the macOS player.
      if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer) {
        isMac = 1;
      }

      NativeMethodsHelper.Instance.GameBoost_Unity_Init(isMac);

      // Note, we only set these on platforms where GameBoost does not do a very good job on its own.
      if (Application.platform != RuntimePlatform.Android &&
          Application.platform != RuntimePlatform.IPhonePlayer) {
        // CPU name and speed are sent as an empty string and zero.
        string osVersion = System.Environment.OSVersion.Version.ToString();
        long tenthsGHz = 0;
        string cpu = String.Empty;

        // Width and height maxima are taken independently, so resolutions 1920x1080 and 1600x1200
        // report 1920x1200.
        int largestWidth = 0;
        int largestHeight = 0;
        Resolution[] resolutions = Screen.resolutions;
        for (int resolutionIndex = 0; resolutionIndex < resolutions.Length; ++resolutionIndex) {
          if (largestWidth < resolutions[resolutionIndex].width) {
            largestWidth = resolutions[resolutionIndex].width;
          }
          if (largestHeight < resolutions[resolutionIndex].height) {
            largestHeight = resolutions[resolutionIndex].height;
          }
        }

        // The version comes from the file version resource of the assembly holding this code.
        Assembly executingAssembly = Assembly.GetExecutingAssembly();
        System.Diagnostics.FileVersionInfo appInformation = System.Diagnostics.FileVersionInfo.GetVersionInfo(executingAssembly.Location);
        String applicationVersionNumber = appInformation.FileVersion;

        NativeMethodsHelper.Instance.GameBoost_Unity_SetPlatformData(
          osVersion, osVersion.Length,
          cpu, cpu.Length,
          tenthsGHz,
          largestWidth, largestHeight,
          applicationVersionNumber, applicationVersionNumber.Length);

        // An empty region name falls back to "US", so country is never empty when sent.
        string country = string.Empty;
        RegionInfo region = RegionInfo.CurrentRegion;
        if (region != null) {
          country = region.Name; // "US"
        }
        if (country == String.Empty) {
          country = "US";
        }

        // Combines the culture's two-letter language with the country, for example "en" and "US"
        // give "en-US".
        string language = CultureInfo.CurrentCulture.TwoLetterISOLanguageName + "-" + country;
        // The offset is for the current local time in milliseconds; UTC-5 gives -18000000.
        int timeZoneUtcOffsetMs = (int)TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now).TotalMilliseconds;

        NativeMethodsHelper.Instance.GameBoost_SetPlatformLanguage(language, language.Length);
        NativeMethodsHelper.Instance.GameBoost_SetPlatformCountry(country, country.Length);
        NativeMethodsHelper.Instance.GameBoost_SetPlatformTimeZoneMs(timeZoneUtcOffsetMs);
      }

      // Each string is passed with its length; the override arguments are always forwarded, on
      // every platform.
      Int32 result = NativeMethodsHelper.Instance.GameBoost_Unity_BeginSession(
        directory, directory.Length,
        wtAppID, wtAppID.Length,
        SKU, SKU.Length,
        InitFlags,
        overrideLanguage, overrideLanguage.Length,
        overrideCountry, overrideCountry.Length,
        overrideTimeZoneMs);

      // Only logs guidance; the IOException itself comes from HandleResultCode after the handler
      // update.
      if (result == (int)GameBoostPlugin.ResultCode.FileAccessError) {
        Debug.LogError("Could not write to path " + directory);
        Debug.LogError("Please check the directory you are providing to GameBoostPlugin.Instance.BeginSession.");
        Debug.LogError("It is recommended to use Application.persistentDataPath.");

        if (Application.platform.ToString().Equals("Android")) {
          Debug.LogError("But please note, this location may not be writable if you have");
          Debug.LogError("\"Development Build\" checked under Unity's Build Settings for");
          Debug.LogError("Android. Also, in Unity's Player Settings for Android, under");
          Debug.LogError("Other Settings, make sure you do not have Write Access set to");
          Debug.LogError("External (SDCard). Finally, WRITE_EXTERNAL_STORAGE in your manifest");
          Debug.LogError("will cause Unity to use the SD card, but this will fail if there is");
          Debug.LogError("no SD card in the device.");
        }
      }

      // Pumping the handler before checking the result lets callbacks raised during session start
      // run even if the check throws.
      CallbackHandler.Update();
      HandleResultCode(result);
    }

    /// <summary>
    /// Follows the same order as BeginSession: native call, handler update, then result check.
    /// </summary>
    public void EndSession()
    {
      if (!PlatformSupported) {
        return;
      }

      Int32 result = NativeMethodsHelper.Instance.GameBoost_Unity_EndSession();
      CallbackHandler.Update();
      HandleResultCode(result);
    }

    /// <summary>
    /// Notify to the GameBoost system that an in-game event occurred.
    /// </summary>
    public GameBoostPlugin.InGameMessagingMessageImage[] InGameMessaging_GetMessageForEvent(String _event)
    {
      // Returns null both on unsupported platforms and when native code has no message for this
      // event; a null event name is sent with length 0.
      if (!PlatformSupported) {
        return null;
      }

      IntPtr messagePtr = NativeMethodsHelper.Instance.GameBoost_InGameMessaging_GetMessageForEvent(_event, _event == null ? 0 : _event.Length);
      if (messagePtr == IntPtr.Zero) {
        return null;
      }

      // The header is copied first to learn the image count and the address of the image array.
      GameBoostPlugin.InGameMessagingMessage marshaledMessage = (GameBoostPlugin.InGameMessagingMessage)Marshal.PtrToStructure(messagePtr, typeof(GameBoostPlugin.InGameMessagingMessage));
      GameBoostPlugin.InGameMessagingMessageImage[] images = new GameBoostPlugin.InGameMessagingMessageImage[marshaledMessage.imageCount];

      for (int i = 0; i != marshaledMessage.imageCount; ++i) {
        // Records sit back to back, so image i starts at images plus i times the marshalled record
        // size; with a 20-byte record, index 2 starts 40 bytes in.
        IntPtr imagePtr = new IntPtr(marshaledMessage.images.ToInt64() + (Marshal.SizeOf(typeof(GameBoostPlugin.InGameMessagingMessageImage)) * i));
        images[i] = (GameBoostPlugin.InGameMessagingMessageImage)Marshal.PtrToStructure(imagePtr, typeof(GameBoostPlugin.InGameMessagingMessageImage));
      }

      return images;
    }

    /// <summary>
    /// Notify to the GameBoost system that the user clicked on a message currently being displayed.
    /// </summary>
    public GameBoostPlugin.InGameMessagingClickResult InGameMessaging_NotifyImageClicked(int imageIndex, int imageX, int imageY)
    {
      // This InvalidRequest default with empty strings is returned without going through
      // HandleResultCode, so unsupported platforms and null results never throw here.
      GameBoostPlugin.InGameMessagingClickResult result;
      result.resultCode = (int)GameBoostPlugin.ResultCode.InvalidRequest;
      result.action = "";
      result.actionLength = 0;
      result.data = "";
      result.dataLength = 0;

      if (!PlatformSupported) {
        return result;
      }

      IntPtr resultPtr = NativeMethodsHelper.Instance.GameBoost_InGameMessaging_NotifyImageClicked(imageIndex, imageX, imageY);
      if (resultPtr == IntPtr.Zero) {
        return result;
      }

      // PtrToStructure copies both strings into managed memory, which is why the native result can
      // be freed right after.
      result = (GameBoostPlugin.InGameMessagingClickResult)Marshal.PtrToStructure(resultPtr, typeof(GameBoostPlugin.InGameMessagingClickResult));
      NativeMethodsHelper.Instance.GameBoost_InGameMessaging_FreeClickResult(resultPtr);
      // BadClick passes silently, while codes such as NoMessage throw after the native memory has
      // already been freed.
      HandleResultCode(result.resultCode);
      return result;
    }

    /// <summary>
    /// Called by InGameMessageHelper.InternalClose once a message has been torn down.
    /// </summary>
    public void InGameMessaging_NotifyMessageClosed()
    {
      if (!PlatformSupported) {
        return;
      }

      HandleResultCode(NativeMethodsHelper.Instance.GameBoost_InGameMessaging_NotifyMessageClosed());
    }

    /// <summary>
    /// Allows asynchronous pre-registration for notifications.
    /// </summary>
    public void AsyncRegisterForNotifications(String[] notificationTypes)
    {
      // Native code receives the types as one string; for example, "a" and "b" become "a,b,".
      if (!PlatformSupported) {
        return;
      }

      String notificationTypeParam = ToCommaDelimitedString(notificationTypes);
      HandleResultCode(NativeMethodsHelper.Instance.GameBoost_Unity_RegisterForNotifications(notificationTypeParam, notificationTypeParam.Length));
    }

    /// <summary>
    /// Every entry is followed by a comma, including the last one.
    /// </summary>
    private static String ToCommaDelimitedString(String[] strings)
    {
      return String.Join(",", strings, 0, strings.Length) + ",";
    }

    /// <summary>
    /// Success and BadClick return normally; every other value throws, with the exception type
    /// chosen by category.
    /// </summary>
    internal static void HandleResultCode(int resultCodeInt)
    {
      ResultCode resultCode = (ResultCode)resultCodeInt;
      switch (resultCode)
      {
      // success, or a click that hit nothing
      case ResultCode.Success:
      case ResultCode.BadClick:
        break;
        
      // standard exception trapper types
      case ResultCode.OutOfRange:        
        throw new System.ArgumentOutOfRangeException();
      case ResultCode.NullArgument:
        throw new System.ArgumentNullException();
      case ResultCode.InvalidArgument:
        throw new System.ArgumentException("Invalid argument");
      case ResultCode.BadString:
        throw new System.ArgumentException("Bad string");
      case ResultCode.NotBegun:
        throw new System.InvalidOperationException("Not begun");
      case ResultCode.AlreadyBegun:
        throw new System.InvalidOperationException("Already begun");        
      case ResultCode.FileAccessError:
        throw new System.IO.IOException("File access error");

      // other common exceptions
      case ResultCode.NoSuchVaultRecord:
        throw new System.ArgumentException("No such vault record");
      case ResultCode.VaultNotInitialized:
        throw new System.ArgumentException("Vault not initialized");
      case ResultCode.NoMessage:
        throw new System.Exception("A click was submitted, but there is no message being displayed");

      // extended categorized exceptions
      case ResultCode.CorruptCache:
        throw new System.IO.IOException("Corrupt GameBoost cache");
      case ResultCode.OldCache:
        throw new System.IO.IOException("Old GameBoost cache");
      case ResultCode.UnknownNetworkError:
        throw new System.IO.IOException("Unknown network error");
      case ResultCode.UnknownDNSError:
        throw new System.IO.IOException("Unknown DNS error");
      case ResultCode.HTTPError:
        throw new System.IO.IOException("Unknown HTTP error");
      case ResultCode.InvalidAddress:
        throw new System.IO.IOException("Invalid address");
      case ResultCode.InvalidSocket:
        throw new System.IO.IOException("Invalid socket");
      case ResultCode.ConnectionAborted:
        throw new System.IO.IOException("Connection aborted");
      case ResultCode.ConnectionRefused:
        throw new System.IO.IOException("Connection refused");
      case ResultCode.HostNotFound:
        throw new System.IO.IOException("Host not found");
      case ResultCode.NoAddressFound:
        throw new System.IO.IOException("No address not found");
      case ResultCode.NetworkInterfaceNotFound:
        throw new System.IO.IOException("Network interface not found");
      case ResultCode.MalformedHTTPMessage:
        throw new System.IO.IOException("Malformed HTTP message");
      case ResultCode.MalformedMultipartMessage:
        throw new System.IO.IOException("Malformed HTTP multipart message");
      case ResultCode.WebsocketError:
        throw new System.IO.IOException("Websocket error");

      // default
      default:
        // Codes not listed above, including UnknownError and every cache or server code other than
        // CorruptCache and OldCache, end up here.
        throw new GameBoostException(resultCode);
      }
    }
  }
}
