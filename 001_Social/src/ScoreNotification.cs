/*
 * Base component for a score popup that finds its text, fader and sprite children by path,
 * restarts its timing on each enable and deactivates itself when a fade ends. Awake caches the
 * components, OnEnable resets the defaults and subscribes to the fader's finish callback, and
 * FadeNotification starts the fade. When the fade finishes, OnFadeEffectFinished raises
 * NotificationEndedFading. If DestroyNotification is set, it then unsubscribes, raises the
 * will-disappear event, deactivates the object and raises the did-disappear event. Subclasses
 * extend Awake, OnEnable, Update and the text lookup.
 */
using UnityEngine;
using System;

public class ScoreNotification : MonoBehaviour
{
    protected const string TEXT_OBJECT_ID = "notification/text_guide/textObject";
    protected const string ANIMATION_BACKGROUND_ID = "notification/notification_bg";
    protected const string ANIMATION_ID = "notification";
    protected const string MULTIPLIER_ANIMATION_ID = "multiplier_icon";

    protected BELVONIAAnimatedSprite _multiplierAnimation;

    // Animation objects and/or data
    protected BELVONIAAnimatedSprite _animation;
    protected FadeEffect _fader;
    protected BELVONIAText _textObject;

    /// <summary>
    /// Set on each enable; subclasses measure elapsed time from it.
    /// </summary>
    protected float _startTime;
    protected bool _fadeStarted = false;
    protected bool _fadeFinished = false;
    protected int _animationFrame = 0;
    protected int _pointsToAdd = 0;
    /// <summary>
    /// OnEnable resets this to 0.7 s and the points to 0, so TimeToLive and PointsToAdd values set
    /// before enabling are overwritten.
    /// </summary>
    protected float _timeToLive = .7f;
    protected bool _destroyNotification = true;

    public event Action<ScoreNotification> NotificationWillStartFading;
    public event Action<ScoreNotification> NotificationEndedFading;

    public event Action<ScoreNotification> NotificationWillDisappear;
    public event Action<ScoreNotification> NotificationDidDisappear;

    public event Action<ScoreNotification> NotificationFinishedMovingToScoreBox;

    public float TimeToLive {
        get {return _timeToLive;}
        set {_timeToLive = value;}
    }

    public int PointsToAdd {
        get {return _pointsToAdd;}
        set {_pointsToAdd = value;}
    }

    public bool DestroyNotification {
        get {return _destroyNotification;}
        set {_destroyNotification = value;}
    }

    public int AnimationFrame {
        get {return _animationFrame;}
        // Jumps the sprite to the label named by the number, so 3 plays from label "3". GoToFrame,
        // by contrast, passes the int itself.
        set {
            _animationFrame = value;
            if (_animation)
                _animation.GotoAndPlay(_animationFrame.ToString());
            }
    }

    /// <summary>
    /// The fader is read from this object itself, the rest from child paths. A missing child leaves
    /// its field null, because each lookup checks the transform first.
    /// </summary>
    protected virtual void Awake() {
        GetFaderObject(transform);
        Transform textObject = transform.Find(TEXT_OBJECT_ID);
        GetTextObject(textObject);
        Transform animation = transform.Find(ANIMATION_ID);
        GetAnimationObject(animation);
        Transform muliplierAnimation = transform.Find(MULTIPLIER_ANIMATION_ID);
        GetMultiplierAnimationObject(muliplierAnimation);
    }

    /// <summary>
    /// Virtual so a subclass can point the text at a different child path.
    /// </summary>
    protected virtual void GetTextObject(Transform parent) {
        if (parent) {
            var child = parent.gameObject;
            _textObject = child.GetComponent<BELVONIAText>();
        }
    }

    protected void GetFaderObject(Transform parent) {
        if (parent) {
            var child = parent.gameObject;
            _fader = child.GetComponent<FadeEffect>();
        }
    }

    protected void GetAnimationObject(Transform parent) {
        if (parent) {
            var child = parent.gameObject;
            _animation = child.GetComponent<BELVONIAAnimatedSprite>();
        }
    }

    protected void GetMultiplierAnimationObject(Transform parent) {
        if (parent) {
            var child = parent.gameObject;
            _multiplierAnimation = child.GetComponent<BELVONIAAnimatedSprite>();
        }
    }

    public virtual void OnEnable() {
        _destroyNotification = true;
        _timeToLive = .7f;
        _fadeStarted = false;
        _fadeFinished = false;
        _animationFrame = 0;
        _pointsToAdd = 0;
        gameObject.SetActive(true);
        _startTime = Time.time;
        // Needs the fader found in Awake. The handler is removed only in OnFadeEffectFinished,
        // when the object is deactivated.
        _fader.OnFadeFinished += OnFadeEffectFinished;
    }

    protected virtual void Update() {
    }

    public void GoToFrame(int frame) {
        if (_animation) {
            _animation.GotoAndPlay(frame);
        }
    }

    public virtual void FadeNotification() {
        if (_fader) {
            _fader.StartFade();
        }
    }

    /// <summary>
    /// Raises NotificationEndedFading on every fade end, before deciding whether to hide.
    /// </summary>
    protected virtual void OnFadeEffectFinished() {
        NotifyFadingFinished();
        // The disappear events bracket SetActive(false), so listeners see the object first still
        // active, then inactive.
        if (_destroyNotification) {
            _fadeFinished = true;
            _fader.OnFadeFinished -= OnFadeEffectFinished;
            NotifyBeforeDisappearing();
            gameObject.SetActive(false);
            NotifyAfterDisappearing();
        }
    }

    protected virtual void NotifyBeforeFadingStart() {
        if (NotificationWillStartFading != null) {
            NotificationWillStartFading (this);
        }
    }
    
    protected virtual void NotifyFadingFinished() {
        if (NotificationEndedFading != null) {
            NotificationEndedFading (this);
        }
    }

    protected virtual void NotifyBeforeDisappearing() {
        if (NotificationWillDisappear != null) {
            NotificationWillDisappear (this);
        }
    }

    protected virtual void NotifyAfterDisappearing() {
        if (NotificationDidDisappear != null) {
            NotificationDidDisappear (this);
        }
    }

    public virtual void NotifyEnteredScoreBox() {
        if (NotificationFinishedMovingToScoreBox != null) {
            NotificationFinishedMovingToScoreBox (this);
        }
    }

    public virtual void SetNotificationText(string text) {
        if (!_textObject) {
            Transform textObject = transform.Find(TEXT_OBJECT_ID);
            GetTextObject(textObject); 
        }
        
        _textObject.Text = text;
    }

    /// <summary>
    /// Shows the multiplier sprite's "on" or "off" label; the multiplier child must exist.
    /// </summary>
    public virtual void SetMultiplierActive(bool active) {
        if (active) {
            _multiplierAnimation.GotoAndStop ("on");
        } else {
            _multiplierAnimation.GotoAndStop ("off");
        }
    }

    /// <summary>
    /// Returns the world bounds of the sprite on the notification background child.
    /// </summary>
    public virtual Bounds GetBounds() {
        var child = transform.Find(ANIMATION_BACKGROUND_ID).gameObject;
        if (child) {
            BELVONIASprite sprite = child.GetComponent<BELVONIASprite>();
            return sprite.GetWorldBounds();
        } else {
			return new Bounds(Vector3.zero, Vector3.one);
        }
    }
}
