using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Class to represent a UI message that comes with clickable areas.
/// </summary>
public class PBUIMessage : PBBaseMessage {
	public delegate void OnMessageClosed (PBUIMessage message);

	private string _messageId;

	//this is not a link to the actual sprite image, that is done from @CollapsibleMessagesManager
	//this is a link to the point where the server is saving the actual sprite
	private string _imageURL;
	private List<PBClickTargetArea> _clickTargets;
	private BELVONIASprite _messageSprite;

	private PBUIMessageDisplayFrequency _displayFrequency;

	public enum PBUIMessageDisplayFrequency {
		UNKNOWN,
		ONCE,
		WEEKLY,
		DAILY,
		MONTHLY
	}
		
	/// <summary>
	/// Payload errors are logged and swallowed, so a bad payload still yields a message, possibly
	/// with a null id or image URL and only the targets parsed before the failure.
	/// </summary>
	public PBUIMessage (string name, Hashtable payloadData) : base(name)
	{
		// Marks UI messages as ones to keep on the device.
		_shouldBeStoredLocally = true;

		_clickTargets = new List<PBClickTargetArea>();
		try {
			_messageId = payloadData["id"] as string;
			_displayFrequency = GetFrequencyFromString(payloadData["max_freq"] as string);
			_imageURL = payloadData["image_url"] as string;
			// Replaces the list from the line above, so the catch path still leaves an empty list,
			// never null.
			_clickTargets = new List<PBClickTargetArea>();
			ArrayList clickTargets = payloadData["click_targets"] as ArrayList;

			// A missing "click_targets" makes this throw and ends parsing; a bad entry adds a null
			// from CreateFromHashTable, which the loops below then dereference.
			foreach (object target in clickTargets)
			{
				_clickTargets.Add(PBClickTargetArea.CreateFromHashTable((Hashtable)target));
			}

		} catch (Exception e) {
			if(LogManager.AllowsLog())
			{
				Debug.LogError("Unexpected format in hash table: " + e.ToString());
			}
		}

	}


	public string MessageId {
		get {
			return _messageId;
		}
	}

	public List<PBClickTargetArea> ClickTargets {
		get {
			return _clickTargets;
		}
		set {
			_clickTargets = value;
		}
	}

	/// <summary>
	/// Gets the image to display for the header.
	/// </summary>
	/// <value>
	/// The image.
	/// </value>
	public string ImageURL {
		get {
			return _imageURL;
		}
	}

	/// <summary>
	/// Gets the message sprite that is saved inside.
	/// </summary>
	/// <value>
	/// The message sprite.
	/// </value>
	public BELVONIASprite MessageSprite {
		get {
			return _messageSprite;
		}
		set {
			_messageSprite = value;
		}
	}

	public PBUIMessageDisplayFrequency DisplayFrequency {
		get {
			return _displayFrequency;
		}
	}

	/// <summary>
	/// Must run before UpdateClickAreas, whose scaling divides by this size.
	/// </summary>
	public void SetImageSize (Vector3 size)
	{
		foreach (PBClickTargetArea target in _clickTargets) {
			target.BaseImageSize = size;
		}
	}

	/// <summary>
	/// Updates the areas to a particular target UI, scaling the clickable area of every target and translating it
	/// to match the local coordinate system.
	/// </summary>
	/// <param name='parentRect'>
	/// Parent rect.
	/// </param>
	public void UpdateClickAreas (Rect parentRect)
	{
		// Each call rescales the current bounds again, so it is meant for one call per layout.
		foreach (PBClickTargetArea target in _clickTargets) {
			target.UpdateBoundsRelativeToRect (parentRect);
			target.IsActive = true;
		}
	}

	public static PBUIMessageDisplayFrequency GetFrequencyFromString (string freqString)
	{
		PBUIMessageDisplayFrequency frequency = PBUIMessageDisplayFrequency.UNKNOWN;
		if (freqString != null) {

			switch (freqString) {
			case "daily":
				frequency = PBUIMessageDisplayFrequency.DAILY;
				break;
			case "weekly":
				frequency = PBUIMessageDisplayFrequency.WEEKLY;
				break;
			case "monthly":
				frequency = PBUIMessageDisplayFrequency.MONTHLY;
				break;
			case "once":
				frequency = PBUIMessageDisplayFrequency.ONCE;
				break;
			default:
				break;	
			}
		}
		return frequency;
	}

	public int GetRequiredSpanInDays ()
	{
		// -1 is returned for UNKNOWN so callers can tell that no frequency was given.
		int days = -1;

		switch (DisplayFrequency) {	
		case PBUIMessageDisplayFrequency.DAILY:
			days = 1;
			break;
		case PBUIMessageDisplayFrequency.WEEKLY:
			days = 7;
			break;
		case PBUIMessageDisplayFrequency.MONTHLY:
			// A month is taken as a flat 30 days.
			days = 30;
			break;
		case PBUIMessageDisplayFrequency.ONCE:
			// "Once" becomes the largest span, so the message does not come due again.
			days = int.MaxValue;
			break;
		}

		return days;
	}

	/// <summary>
	/// Hide this instance's message sprite if it has one available.
	/// </summary>
	public void Hide ()
	{
		if (_messageSprite != null) {
			_messageSprite.gameObject.SetActiveRecursively (false);
		}
	}


	public void AssignActionListener (Action<ClickAreaAction> listener)
	{
		foreach (PBClickTargetArea target in _clickTargets) {
			// Each call adds another subscription; pair it with RemoveActionListener to avoid
			// repeated invocations.
			target.Action.ActionPerformed += listener;
		}
	}

	public void RemoveActionListener (Action<ClickAreaAction> listener)
	{
		foreach (PBClickTargetArea target in _clickTargets) {
			target.Action.ActionPerformed -= listener;
		}
	}

	public void DisableClickAreas ()
	{
		foreach (PBClickTargetArea target in _clickTargets) {
			target.IsActive = false;
		}
	}
	
	public override string ToString ()
	{
		string targetsInString = "{";

		foreach (PBClickTargetArea area in this.ClickTargets) {
			targetsInString += area.ToString () + ",";		
		}

		targetsInString += "}";
		return string.Format ("[PBUIMessage: MessageId={0}, ClickTargets={1}, ImageURL={2}]", this.MessageId, targetsInString, this.ImageURL);
	}

}
