/*
 * Drives one banner's show and hide animations through labelled frames of its animated sprite.
 * Showing activates the object and plays "intro", and hiding plays "outro" a frame later or jumps
 * straight to its end state. Callers poll IsIdle and HasFinishedHiding each frame to learn when a
 * transition has reached its end label.
 */
using System;
using UnityEngine;
using System.Collections;

public class BrandBoostBanner : MonoBehaviour {
    
    [SerializeField]
    private BELVONIAAnimatedSprite _animatedSprite;
    
    [SerializeField]
    private FPLUIButton _bannerButton;

    public BELVONIAAnimatedSprite AnimatedSprite {
        
        get {
            return _animatedSprite;
        }
    }

    public FPLUIButton BannerButton {
        
        get {
            return _bannerButton;
        }
    }

    /// <summary>
    /// After one forced UpdateAnchor, the anchor's position and rotation updates are switched off,
    /// so the banner keeps this placement while the controller later moves it.
    /// </summary>
    public void Display() {
        
        if(GetComponent<FPLUIAnchor>()) {
            
            FPLUIAnchor anchor = GetComponent<FPLUIAnchor>();
            anchor.gameObject.SetActiveRecursively(true);
            anchor.IsPositionUpdateDisabled = true;
            anchor.IsRotationUpdateDisabled = true;
            anchor.UpdateAnchor();
        }

        _animatedSprite.GotoAndPlay("intro");
    }

    public void Hide(bool immediate = false) {
        
        if(immediate && GetComponent<FPLUIAnchor>()) {
            
            FPLUIAnchor anchor = GetComponent<FPLUIAnchor>();
            // For an immediate hide this deactivates the banner object itself. After that, activeSelf
            // is false and the outro coroutine does not start.
            anchor.gameObject.SetActiveRecursively(false);
        }

        // Without an anchor component, an immediate hide leaves the object active, so the
        // coroutine still runs and stops the sprite on "outro_ended".
        if(gameObject.activeSelf) {

            StartCoroutine(HideNextFrame(immediate));
        }
    }

    private IEnumerator HideNextFrame(bool immediate) {
        
        yield return null;
        
        if(immediate) {
            
            _animatedSprite.GotoAndStop("outro_ended");
        } else {
            
            _animatedSprite.GotoAndPlay("outro");
        }
    }

    public void Enable(bool enable) {
        
        _bannerButton.IsDisable = !enable;
    }

    public bool IsIdle() {
        
        return _animatedSprite.GetCurrentLabel().Equals("intro_ended");
    }

    public bool HasFinishedHiding() {
        
        return _animatedSprite.GetCurrentLabel().Equals("outro_ended");
    }
}
