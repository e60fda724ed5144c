/*
 * Shows GameBoost in-game messages with Unity's immediate-mode GUI and reports display, close and
 * action events to subscribers. NotifyEventOccurred asks the plugin for a message and starts a
 * state machine that moves from not in use, to loading textures, to loaded. Each frame, Update
 * loads one image per file request, advances the fade and turns taps or clicks into image
 * coordinates for the native click handler. OnGUI chooses the image variant that best fits the
 * screen and draws the backdrop and the image at the current fade alpha. A close request, either
 * from the callback handler or from CloseMessage, starts a fade-out that ends in InternalClose,
 * which destroys the textures and notifies native code and subscribers.
 */
using System;
using System.Linq;
using UnityEngine;

namespace ValdeFen.GameBoost {
  /// <summary>
  /// Class to assist developers in displaying the GameBoost in-game messages.
  /// </summary>
  public class InGameMessageHelper : MonoBehaviour {
    /// <summary>
    /// Notification the message has been displayed and has begun to fade in.
    /// </summary>
    public event Action MessageDisplayed {
      add {
        MessageDisplayedDelegate += value;
      }
      remove {
        MessageDisplayedDelegate -= value;
      }
    }

    /// <summary>
    /// Notification the message has completely faded out.
    /// </summary>
    public event Action MessageClosed {
      add {
        MessageClosedDelegate += value;
      }
      remove {
        MessageClosedDelegate -= value;
      }
    }

    /// <summary>
    /// Notification an action was selected associated with the images.
    /// </summary>
    public event Action<string, string> ActionSelected {
      add {
        ActionSelectedDelegate += value;
      }
      remove {
        ActionSelectedDelegate -= value;
      }
    }

    /// <summary>
    /// Get whether a message is currently being shown.
    /// </summary>
    public bool IsShowingMessage() {
      // Also true while textures are still loading, before anything is drawn.
      return state != EState.KStateNotInUse;
    }

    /// <summary>
    /// Subscribing only while enabled means a disabled helper ignores close requests from native
    /// code.
    /// </summary>
    private void OnEnable() {
      GameBoostPlugin.Instance.CallbackHandler.InGameMessagingMessageClosingEvent += CloseMessage;
    }

    private void OnDisable() {
      GameBoostPlugin.Instance.CallbackHandler.InGameMessagingMessageClosingEvent -= CloseMessage;
    }

    /// <summary>
    /// Returns null for a fully transparent colour, and drawBackdrop then draws nothing.
    /// </summary>
    private static Texture2D createBackdropTexture(int backdropColorARGB) {
      // The mask is needed because the right shift sign-extends; 0x80FF0000 is a negative int, yet
      // the mask still yields alpha 128, giving a red colour at about half opacity.
      int a = (backdropColorARGB >> (8*3)) & 0xff;
      if (a == 0) {
        return null;
      }

      int r = (backdropColorARGB >> (8*2)) & 0xff;
      int g = (backdropColorARGB >> (8*1)) & 0xff;
      int b = (backdropColorARGB >> (8*0)) & 0xff;

      // A tiny solid texture is enough, since GUI.DrawTexture stretches it across the whole
      // screen.
      Texture2D texture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
      Color color = new Color(r*(1f/255f), g*(1f/255f), b*(1f/255f), a*(1f/255f));
      texture.SetPixel(0, 0, color);
      texture.SetPixel(1, 0, color);
      texture.SetPixel(0, 1, color);
      texture.SetPixel(1, 1, color);
      // Uploads the pixels and, because the second argument is true, drops the CPU-side copy.
      texture.Apply(false, true);
      return texture;
    }

    /// <summary>
    /// Notify GameBoost that an event occurred.
    /// </summary>
    public void NotifyEventOccurred(String _event) {
      // Events are ignored while a message is loading or showing, so only one message is active at
      // a time.
      if (state != EState.KStateNotInUse) {
        return;
      }
      
      GameBoostPlugin.InGameMessagingMessageImage[] gameBoostMessageImages = GameBoostPlugin.Instance.InGameMessaging_GetMessageForEvent(_event);  
      
      if (gameBoostMessageImages == null) {
        // GameBoost will only provide a message if one is applicable based on the event occurring and the state of the system.        
        return;
      }
      
      // An empty array goes through InternalClose, so native code and MessageClosed subscribers
      // still get a close notification.
      if (gameBoostMessageImages.Length == 0) {
        Debug.LogError("Expected non-empty array of images");
        InternalClose();
      } else {
        // Store the images.
        messageImages = gameBoostMessageImages;
        
        // Create a backdrop using the image's backdropping color (since it will remain consistent across all image ratios)
        messageBackdropTexture = createBackdropTexture(messageImages[0].backdropColorARGB);
        
        // The backdrop colour comes from the first image and is shared by all the size variants.
        BeginFadingIn();
      }
    }
    
    /// <summary>
    /// MessageDisplayed fires when loading begins, before any texture is ready or visible.
    /// </summary>
    private void BeginFadingIn() {
      messageFadePortion = 0.0f;
      messageFadingOut = false;
      
      messageTextures = new Texture2D[messageImages.Length];
      textureToLoad = 0;
      state = EState.KStateLoadingTextures;

      if (MessageDisplayedDelegate != null) {
        MessageDisplayedDelegate();
      }
    }

    /// <summary>
    /// Only sets a flag; updateMessageFade acts on it once the state is Loaded, so a close
    /// requested during loading takes effect after loading ends.
    /// </summary>
    private void BeginFadingOut() {
      messageFadingOut = true;
    }

    /// <summary>
    /// Close the message which is currently being displayed.
    /// </summary>
    public void CloseMessage() {
      // Also the handler for the callback handler's closing event.
      BeginFadingOut();
    }

    /// <summary>
    /// The single teardown path; it returns the helper to the not-in-use state so the next event
    /// can show a message.
    /// </summary>
    private void InternalClose() {
      // Resetting the index makes checkInput ignore input until OnGUI picks an image again.
      messageImageIndex = -1;
      
      if (messageTextures != null) {
        foreach (Texture2D texture in messageTextures) {
          if (texture != null) {
            Destroy(texture);
          }
        }
      }
      messageTextures = null;
      if (messageBackdropTexture != null) {
        Destroy(messageBackdropTexture);
      }
      messageBackdropTexture = null;
      messageImages = null;

      state = EState.KStateNotInUse;
      // Native code is told the message closed before MessageClosed subscribers run.
      GameBoostPlugin.Instance.InGameMessaging_NotifyMessageClosed();

      if (MessageClosedDelegate != null) {
        MessageClosedDelegate();
      }
    }

    /// <summary>
    /// The order lets a texture that finishes loading this frame start fading in within the same
    /// frame.
    /// </summary>
    void Update() {
      checkLoadingTextures();
      updateMessageFade();
      checkInput();
    }

    /// <summary>
    /// Loads one image at a time, keeping the pending WWW request across frames until it is done.
    /// </summary>
    void checkLoadingTextures() {
      if (state != EState.KStateLoadingTextures) {
        return;
      }

      // Backslashes become forward slashes so Windows paths form a valid file URI.
      if (www == null) {
        string uri = "file://" + messageImages[textureToLoad].filename.Replace("\\", "/");

        // Get the prefix right (compensates for hard-coded slashes)
        if (Application.platform == RuntimePlatform.WindowsPlayer) {                    
          if (uri.Length > 8 && uri[8] == ':') {
            uri = "file:///" + uri.Substring(7);
          }
        }
        
        www = new WWW(uri);
      }
      
      // A failed load abandons the whole message through InternalClose.
      if (www.isDone) {
        if (!String.IsNullOrEmpty(www.error)) {
          Debug.LogError("UnityEngine.WWW reported error: " + www.error);
          Debug.LogError("Could not load In-Game Messaging image file from disk using UnityEngine.WWW. Possible cause:");
          Debug.LogError("\"The security sandbox present in web-player builds prevents you from accessing content not hosted");
          Debug.LogError("the server where the webplayer is hosted.\" - http://docs.unity3d.com/Documentation/ScriptReference/WWW.html");
          www = null;
          InternalClose();
        } else {
          // After the last image has been stored, the state becomes Loaded and drawing begins.
          messageTextures[textureToLoad] = www.textureNonReadable;
          www = null;

          ++textureToLoad;
          if (textureToLoad >= messageTextures.Length){
            state = EState.KStateLoaded;
          }
        }
      }
    }

    /// <summary>
    /// The fade portion is the GUI alpha, kept between 0 and 1.
    /// </summary>
    void updateMessageFade() {
      if (state != EState.KStateLoaded) {
        return;
      }

      // At 60 frames per second with a 1-second fade, each frame removes about 0.0167; a zero or
      // negative duration jumps straight to 0.
      if (messageFadingOut) {
        if (messageFadePortion > 0.0f) {
          if (messageFadeOutTimeSeconds <= 0.0f) {
            messageFadePortion = 0.0f;
          } else {
            messageFadePortion -= Time.deltaTime / messageFadeOutTimeSeconds;
            if (messageFadePortion < 0.0f) {
              messageFadePortion = 0.0f;
            }
          }          
        }
        
        // The exact comparison works because the value is clamped to 0.
        if (messageFadePortion == 0.0f) {
          InternalClose();
        }
      } else {
        // Fade-in mirrors fade-out and stops at 1 without closing anything.
        if (messageFadePortion < 1.0f) {
          if (messageFadeInTimeSeconds <= 0.0f) {
            messageFadePortion = 1.0f;
          } else {
            messageFadePortion += Time.deltaTime / messageFadeInTimeSeconds;
            if (messageFadePortion > 1.0f) {
              messageFadePortion = 1.0f;
            }
          }
        }
      }
    }

    /// <summary>
    /// ActionSelected fires only for a Success result, with the action and data strings returned by
    /// native code.
    /// </summary>
    private void internalClick(int imageIndex, int x, int y) {
      GameBoostPlugin.InGameMessagingClickResult result = GameBoostPlugin.Instance.InGameMessaging_NotifyImageClicked(imageIndex, x, y);
      
      if (result.resultCode == (int)GameBoostPlugin.ResultCode.Success && ActionSelectedDelegate != null) {
        ActionSelectedDelegate(result.action, result.data);
      }
    }

    void checkInput() {
      // Clicks are ignored while loading or fading out.
      if (state != EState.KStateLoaded || messageFadingOut) {
        return;
      }

      // The index stays -1 until OnGUI has chosen an image, so no click is sent before the first
      // draw.
      if (messageImageIndex >= 0) {
        // Handle touch input.
        for (int i = 0; i != Input.touchCount; ++i) {
          // Input's origin is bottom-left and GUI's is top-left, so y is flipped before
          // subtracting the image origin and dividing by scale; on a 1080-high screen with the
          // image at (460,240) and scale 1, a touch at (500,800) maps to (40,39).
          internalClick(messageImageIndex, (int)((Input.touches[i].position.x - messageRect.x) / messageScale), (int)((Screen.height - 1 - Input.touches[i].position.y - messageRect.y) / messageScale));
        }

        // Handle mouse input.
        if (Input.GetMouseButtonUp(0)) {
          internalClick(messageImageIndex, (int)((Input.mousePosition.x - messageRect.x) / messageScale), (int)((Screen.height - 1 - Input.mousePosition.y - messageRect.y) / messageScale));
        }
      }
    }

    /// <summary>
    /// Runs only when all textures are loaded; the image and scale are chosen again on each call,
    /// so screen size changes are picked up.
    /// </summary>
    void OnGUI() {
      if (state != EState.KStateLoaded) {
        return;
      }
      
      chooseImageAndScale();
      
      // Fading.
      GUI.color = new Color(1f, 1f, 1f, messageFadePortion);
      
      // Draw in front of overlay, but behind message.
      GUI.depth = -1000;
      drawBackdrop();

      // Draw in front of message backdrop.
      
      GUI.depth = -1100;      
      drawImage();
    }

    /// <summary>
    /// With a 1280x720 screen and images of 1024x576 and 1920x1080, the first pass picks the
    /// 1024x576 image at scale 1; the strict comparison keeps the earlier image when two have equal
    /// pixel counts.
    /// </summary>
    void chooseImageAndScale() {
      int chosenImageIndex = -1;

      // Choose the first image which fits completely on screen, preferring the one with the greatest number of pixels.
      int maximumPixelsFound = 0;
      float scale = 1.0f;
      
      for (int i = 0; i < messageImages.Length; ++i) {
        if (messageImages[i].width <= Screen.width && messageImages[i].height <= Screen.height) {
          int pixelCount = messageImages[i].width * messageImages[i].height;
          if (maximumPixelsFound < pixelCount) {
            chosenImageIndex = i;
            maximumPixelsFound = pixelCount;
          }
        }
      }

      // No image fits completely on screen.  Choose the one which fits best, preferring the one with the greatest number of pixels.
      if (chosenImageIndex == -1) {        
        // Each image is scaled down to fit, and the largest result wins; on an 800x600 screen, a
        // 1024x576 image gets s=min(0.78125,1.042)=0.78125, giving 800x450.
        for (int i = 0; i < messageImages.Length; ++i) {
          float s = Math.Min((float)Screen.width / (float)messageImages[i].width, (float)Screen.height / (float)messageImages[i].height);
          int pixelCount = (int)(s * messageImages[i].width) * (int)(s * messageImages[i].height);
          
          if (maximumPixelsFound < pixelCount) {
            chosenImageIndex = i;
            maximumPixelsFound = pixelCount;
            scale = s;
          }
        }
      }
      
      messageImageIndex = chosenImageIndex;
      messageScale = scale;
    }

    /// <summary>
    /// Centres the scaled image; 1024x576 at scale 1 on a 1920x1080 screen gives the rect
    /// (448,252,1024,576). checkInput reads this rect to map clicks.
    /// </summary>
    void drawImage() {
      // Position message.
      messageRect.Set((Screen.width - (int)(messageScale * messageImages[messageImageIndex].width)) / 2, (Screen.height - (int)(messageScale * messageImages[messageImageIndex].height)) / 2, (int)(messageScale * messageImages[messageImageIndex].width), (int)(messageScale * messageImages[messageImageIndex].height));

      // Draw message.
      GUI.DrawTexture(messageRect, messageTextures[messageImageIndex]);
    }

    /// <summary>
    /// Covers the full screen behind the image.
    /// </summary>
    void drawBackdrop() {
      // Draw backdrop (based on aspect ratio)
      if (messageBackdropTexture != null) {
        messageBackdropRect.Set(0, 0, Screen.width, Screen.height);
        GUI.DrawTexture(messageBackdropRect, messageBackdropTexture);
      }
    }

    // -- internal

    private Action MessageDisplayedDelegate = delegate() {};

    private Action MessageClosedDelegate;

    private Action<String, String> ActionSelectedDelegate;

    private enum EState {
      KStateNotInUse = 0,
      KStateLoadingTextures,
      KStateLoaded
    }

    // Timing.
    private EState state;
    /// <summary>
    /// Public, so these fade durations in seconds can be set in the Inspector.
    /// </summary>
    public float messageFadeInTimeSeconds = 1.0f;
    public float messageFadeOutTimeSeconds = 1.0f;
    private float messageFadePortion;
    private bool messageFadingOut;
    /// <summary>
    /// Index of the image the pending or next WWW request loads.
    /// </summary>
    private int textureToLoad;
    private UnityEngine.WWW www;

    // Messages.
    private GameBoostPlugin.InGameMessagingMessageImage[] messageImages;
    private Texture2D[] messageTextures;
    /// <summary>
    /// -1 means no image has been chosen for drawing or clicking.
    /// </summary>
    private int messageImageIndex = -1;
    private Rect messageRect = new Rect(0, 0, 0, 0);
    private Texture2D messageBackdropTexture;
    private Rect messageBackdropRect = new Rect(0, 0, 0, 0);
    private float messageScale = 1.0f;
  }
} // namespace ValdeFen.GameBoost
