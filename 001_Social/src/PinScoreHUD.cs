/*
 * Animates a combo counter next to a pin sprite. StartAnimation places the pin at a start point
 * relative to this object and runs one coroutine. The coroutine eases the pin in, counts the "x"
 * text up to comboSize while drifting down, then fades the text while the pin's "hide" animation
 * plays. Increment may raise comboSize while the count runs. noMoreDigits fires when counting
 * ends, and finished fires when the hide animation stops.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PinScoreHUD : MonoBehaviour {
	private const float EASE_TIME = 0.2f;
    private const float DIGITS_TIME = 0.5f;
	private const float COMBO_NUMBERS_SPEED = 0.1f;
	
	public BELVONIAText scoreText;
	public BELVONIAAnimatedSprite pin;
	public int comboSize = 0;
	public int lastComboSize = 0;
	
	public event Action<PinScoreHUD> finished;
	public event Action<PinScoreHUD> noMoreDigits;
	private Vector3 initialPos;
	private float dropSpeed = 1.3f;
	private float dropTime = 0;
	private const float fadeSpeed = 4;

	// Use this for initialization
	void Start () {
		pin.GotoAndStop(pin.TotalFrames);
		scoreText.Text = String.Empty;
	}

	void OnDestroy() {
		finished = null;
		noMoreDigits = null;
	}

	public void StartAnimation(Vector3 pStartPos) {
		comboSize = 1;
		lastComboSize = 0;
		scoreText.Text = String.Empty;
		Color c = scoreText.Color;
		c.a = 1;
		scoreText.Color = c;
		pStartPos.x -= transform.position.x;
		pStartPos.y -= transform.position.y;
		pStartPos.z = 0;
		initialPos = pStartPos;
		pin.transform.localPosition = initialPos;
		dropTime = 0;
		pin.GotoAndStop("stop");
		StartCoroutine(UpdateTextAndHide());
	}

	public void Increment() {
		comboSize++;
	}

	private IEnumerator UpdateTextAndHide() {
		float time = 0;
		while (time < EASE_TIME) {
			// Time advances at half speed, so the ease lasts about 0.4 seconds of real time.
			time += Time.deltaTime * 0.5f;
			EaseToStart(time);
			yield return null;
		}
		pin.GotoAndPlay("glow");
		time = 0;
		float digitsTime = DIGITS_TIME;
		do {
			time += Time.deltaTime;
			Drop();
			// Example: comboSize 5 and 0.3 s elapsed give 0.6, so ceil(3.0) = 3 and the text
			// becomes x3 if fewer had been shown.
			float percentage = Mathf.Clamp(time / digitsTime, 0, 1);
			UpdateDigits(percentage);
			yield return null;
		} while (time <= digitsTime);
		if (noMoreDigits != null) {
			noMoreDigits(this);
		}
		UpdateDigits(1);
		pin.GotoAndPlay("hide");

		while(pin.IsPlaying) {
			Fade();
			Drop();
			yield return null;
		}
		scoreText.Text = string.Empty;

		if(finished != null) {
			finished(this);
		}
	}

	private void EaseToStart(float time) {
		// The percentage runs from 1 to 0 and is cubed, so the pin starts at initialPos and slows
		// as it nears the local origin. The y term dips by up to 0.5 midway and returns to 0 at
		// both ends.
		float percentage = (EASE_TIME - time) / EASE_TIME;
		percentage = Mathf.Clamp(percentage, 0, 1);
		float percentSpeed = percentage * percentage * percentage;
		Vector3 offset = initialPos * percentSpeed;
		offset.y += (Mathf.Abs(-0.5f + percentSpeed) - 0.5f) * 1;
		pin.transform.localPosition = offset;
	}

	private void UpdateDigits(float percentage) {
		// Only rising values update the text and play a sound, so each number is shown once.
		int newComboValue = Mathf.CeilToInt(comboSize * percentage);
		if(newComboValue > lastComboSize) {
			lastComboSize = newComboValue;
			PlaySound(newComboValue);
			scoreText.Text = "x" + newComboValue;
		}
	}

	private void Fade() {
		Color c = scoreText.Color;
		c.a -= fadeSpeed * Time.deltaTime;
		scoreText.Color = c;
	}

	public void DropHUD(int index) {
		// Each call adds 0.2 s of faster down-and-right movement, which Drop then uses up.
		dropTime += EASE_TIME;
	}

	private void Drop() {
		if(dropTime > 0) {
			transform.position += Vector3.up * -dropSpeed * Time.deltaTime;
			transform.position += Vector3.right * 0.5f * Time.deltaTime;
			dropTime -= Time.deltaTime;
			dropTime = Math.Max(dropTime,0);
		}
		transform.position += Vector3.up * -0.13f * Time.deltaTime;
		transform.position += Vector3.right * 0.05f * Time.deltaTime;
	}
	
	void PlaySound (int combo)
	{
		if (combo == 1)
			BELVONIASoundManager.Instance.PlaySound("sounds/arcade/sfx/sound_arcade_bonus_notification1");
		else if (combo == 10)
			BELVONIASoundManager.Instance.PlaySound("sounds/arcade/sfx/sound_arcade_bonus_notification2");
		else if (combo == 20)
			BELVONIASoundManager.Instance.PlaySound("sounds/arcade/sfx/sound_arcade_bonus_notification3");
	}
}
