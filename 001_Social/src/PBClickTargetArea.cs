using System;
using System.Collections;
using UnityEngine;
using System.Runtime.Serialization;

/// <summary>
/// Class to represent a clickable area.
/// </summary>
[Serializable]
public class PBClickTargetArea {
	/// <summary>
	/// Not serialized; OnDeserialized rebuilds it from _boundsString, so the string and the rect
	/// must describe the same area.
	/// </summary>
	[System.NonSerialized]
	private Rect _clickAreaBounds;
	private string _boundsString;
	private ClickAreaAction _action;
	/// <summary>
	/// Vector3 is not serialized here; the width and height floats below carry it and
	/// OnDeserialized rebuilds the vector from them.
	/// </summary>
	[System.NonSerialized]
	private Vector3 _baseImageSize;
	private float _baseImageSizeWidth;
	private float _baseImageSizeHeight;
	private bool _active;
		
	public PBClickTargetArea(Rect bounds,string boundsString,ClickAreaAction action)
	{
		_clickAreaBounds = bounds;
		_boundsString = boundsString;
		_action = action;
	}
	
	/// <summary>
	/// Gets the action performed when the area is clicked.
	/// </summary>
	public ClickAreaAction Action
	{
		get
		{
			return _action;
		}
	}
	
	/// <summary>
	/// Gets the clickable area bounds.
	/// </summary>
	/// <value>
	/// The click area bounds.
	/// </value>
	public Rect ClickAreaBounds
	{
		get
		{
			return _clickAreaBounds;
		}
	}
	
	public string BoundsString
	{
		get
		{
			return _boundsString;
		}
	}
	
	public Vector3 BaseImageSize
	{
		get
		{
			return _baseImageSize;
		}
		set
		{
			// Keep the three fields in step so BaseImageSize comes back after deserialization.
			_baseImageSize = value;
			_baseImageSizeWidth = value.x;
			_baseImageSizeHeight = value.y;
		}
	}
	
	public bool IsActive
	{
		get
		{
			return _active;
		}
		set
		{
			_active = value;
		}
	}
	
	/// <summary>
	/// Creates the clickable area from a hash table.
	/// </summary>
	/// <returns>
	/// The clickable area, or null if the table has an unexpected format.
	/// </returns>
	public static PBClickTargetArea CreateFromHashTable(Hashtable table)
	{
		PBClickTargetArea clickTargetArea = null;
		// Any missing key, non-numeric value or action failure lands in the catch and the method
		// returns null rather than throwing.
		try {
			object objectPosX = table["x"];
			object objectPosY = table["y"];
			object objectSizeWidth = table["width"];
			object objectSizeHeight = table["height"];
			string actionName = table["action"] as string;
			string dataString = table["data"] as string;
			// Position accepts decimals but width and height go through int.Parse, so a size such
			// as "120.5" throws and the area is dropped.
			Vector3 position = new Vector3(float.Parse(objectPosX.ToString()),float.Parse(objectPosY.ToString()),0);
			Vector3 size = new Vector3(int.Parse(objectSizeWidth.ToString()),int.Parse(objectSizeHeight.ToString()),1);
			Rect bounds = new Rect(position.x,position.y,size.x,size.y);
			
			ClickAreaAction action = ClickAreaAction.CreateWithDataAndType(dataString,actionName);
			// Built from the raw values rather than the parsed floats, so it keeps the server's
			// exact text for the deserialization hook to parse again.
			string boundsString = objectPosX.ToString() + "," + objectPosY.ToString() + "," + objectSizeWidth.ToString() + "," + objectSizeHeight.ToString();
			clickTargetArea = new PBClickTargetArea(bounds,boundsString,action);	

		} catch (Exception e) {
			if(LogManager.AllowsLog())
			{
 				Debug.LogError("Unexpected format in hash table: " + e.ToString());
			}
		}
		return clickTargetArea;
	}
	
	/// <summary>
	/// Updates the bounds of the area based on a UI Sprite.
	/// </summary>
	/// <param name='parentRect'>
	/// Parent rect.
	/// </param>
	public void UpdateBoundsRelativeToRect(Rect parentRect)
	{
		
		// Source pixels per screen unit; for example a 512-wide image drawn into a 256-wide rect
		// gives 2, so every x and width is halved.
		float spriteWidthRelation = _baseImageSize.x / parentRect.width;
		float spriteHeightRelation = _baseImageSize.y / parentRect.height;
		
		/*Rect it has to be this way so it can be compatible with the PolarBowlerUtils.DrawRectTextureWithCoordinates
		 * method.
		 */
		float inversedClickYPosition = _baseImageSize.y - _clickAreaBounds.y;
		float finalYClickPosition = inversedClickYPosition - _clickAreaBounds.height;
		// This overwrites the stored bounds with screen coordinates, so calling it twice scales an
		// already scaled rect; BaseImageSize must be set first or the ratios divide by zero.
		_clickAreaBounds = new Rect(parentRect.x + _clickAreaBounds.x / spriteWidthRelation,
		                                       parentRect.y + finalYClickPosition / spriteHeightRelation,
		                                       _clickAreaBounds.width / spriteWidthRelation,
		                                       _clickAreaBounds.height / spriteHeightRelation);
		
	}

	// For deserialization. It allows for the rest of the members to be initialized (baseImageSize)
	[OnDeserialized]
	private void OnClickTargetAreaDeserialized(StreamingContext context)
	{
		string[] variables = this._boundsString.Split(',');

		// A malformed string leaves _clickAreaBounds at its default empty rect.
		if (variables.Length == 4) {
			string objectPosX = variables [0];
			string objectPosY = variables [1];
			string objectSizeWidth = variables [2];
			string objectSizeHeight = variables [3];
			
			Vector3 position = new Vector3 (float.Parse (objectPosX), float.Parse (objectPosY), 0);
			Vector3 size = new Vector3 (int.Parse (objectSizeWidth), int.Parse (objectSizeHeight), 1);
			Rect bounds = new Rect (position.x, position.y, size.x, size.y);
			this._clickAreaBounds = bounds;
		}
		_baseImageSize = new Vector3(_baseImageSizeWidth,_baseImageSizeHeight,1);
	}
	
	public override string ToString ()
	{
		return string.Format ("[PBClickTargetArea: Action={0}, ClickAreaBounds={1}, BoundsString={2}, BaseImageSize={3}, IsActive={4}]", Action.ToString (), this.ClickAreaBounds, this.BoundsString, this.BaseImageSize, this.IsActive);
	}

}
