using UnityEngine;
using System;

/// <summary>
/// Fades the sprites and texts of this object and its children to transparent, then raises
/// OnFadeFinished. Their colours come back when the object is disabled, so a pooled object shows
/// again on its next enable.
/// </summary>
public class FadeEffect : MonoBehaviour
{
    // Seconds from StartFade to fully transparent; the same as the notifications' tweens.
    public float fadeTime = 0.25f;

    public event Action OnFadeFinished;

    private BELVONIASprite[] _sprites;
    private Color[] _spriteColors;
    private BELVONIAText[] _texts;
    private Color[] _textColors;
    private float _fadeStartTime;
    private bool _fading = false;

    public void StartFade() {
        // Colours are taken once per enable, so a second fade does not start from a faded one.
        if (_sprites == null) {
            _sprites = GetComponentsInChildren<BELVONIASprite>();
            _spriteColors = Array.ConvertAll(_sprites, s => s.Color);
            _texts = GetComponentsInChildren<BELVONIAText>();
            _textColors = Array.ConvertAll(_texts, t => t.Color);
        }
        _fadeStartTime = Time.time;
        _fading = true;
    }

    private void Update() {
        if (!_fading) {
            return;
        }
        float alpha = fadeTime > 0f ? Mathf.Clamp01(1f - (Time.time - _fadeStartTime) / fadeTime) : 0f;
        SetAlpha(alpha);
        if (alpha <= 0f) {
            _fading = false;
            if (OnFadeFinished != null) {
                OnFadeFinished();
            }
        }
    }

    private void OnDisable() {
        _fading = false;
        SetAlpha(1f);
        _sprites = null;
        _texts = null;
    }

    private void SetAlpha(float pAlpha) {
        for (int i = 0; _sprites != null && i < _sprites.Length; i++) {
            if (_sprites[i]) {
                Color c = _spriteColors[i];
                c.a *= pAlpha;
                _sprites[i].Color = c;
            }
        }
        for (int i = 0; _texts != null && i < _texts.Length; i++) {
            if (_texts[i]) {
                Color c = _textColors[i];
                c.a *= pAlpha;
                _texts[i].Color = c;
            }
        }
    }
}
