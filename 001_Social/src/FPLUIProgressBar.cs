/*
 * Shows a 0–1 progress value as a frame of an animated sprite; the sprite is taken from the same
 * object when none is assigned, and the serialized value is applied on start.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FPLUIProgressBar : MonoBehaviour {
    [SerializeField] protected float progress;
    [SerializeField] protected BELVONIAAnimatedSprite _animatedSprite;

    public float Progress
    {
        get
        {
            return progress;
        }
        set
        {
            progress = Mathf.Clamp(value, 0f, 1f);
            int frame = Mathf.CeilToInt( _animatedSprite.TotalFrames*progress );
            // With 10 frames, a progress of 0.95 or 1 gives CeilToInt of 10, so the frame is
            // capped at 9.
            frame = Mathf.Min(frame, _animatedSprite.TotalFrames - 1);
            _animatedSprite.GotoAndStop(frame, true);
        }
    }


    private void Awake()
    {
        if (!_animatedSprite)
            _animatedSprite = GetComponent<BELVONIAAnimatedSprite>();

        if (_animatedSprite)
            FPLUIUtils.SetAllAnimationsResetWhenBecameVisibleRecursively(_animatedSprite.transform, false);
    }

    private void Start()
    {
        Progress = progress;
    }
}
