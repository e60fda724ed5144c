/*
 * Plays keyframes for one FPLAnimatedObject, with keyframes stored by start frame. GotoFrame picks
 * the keyframe covering the requested frame, applies its transform and sprite texture, and tweens
 * toward the following keyframe when the current one is marked tween. A null keyframe hides the
 * object, and nothing happens while the object's timeline updates are disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class FPLAnimatedObjectTimeline
{
	private FPLAnimatedObject _animatedObject;
	public FPLAnimatedObject AnimatedObject
	{
		get { return _animatedObject; }
	}
	
	private BELVONIASprite _sprite;
	public BELVONIASprite Sprite
	{
		get { return _sprite; }
	}
	
	
	private BELVONIAKeyFrame _currentKeyFrame;
	public BELVONIAKeyFrame CurrentKeyFrame
	{
		get { return _currentKeyFrame; }
		set { SetCurrentKeyFrame(value); }
	}
	private BELVONIAKeyFrame _nextKeyFrame;
	
	private int _currentFrame;
	
	private Dictionary<int, BELVONIAKeyFrame> _keyframes = new Dictionary<int, BELVONIAKeyFrame>();
	public Dictionary<int, BELVONIAKeyFrame> Keyframes
	{
		get { return _keyframes; }
		set { _keyframes = value; }
	}
	
	public FPLAnimatedObjectTimeline(FPLAnimatedObject animatedObject)
	{
		_animatedObject = animatedObject;
		_sprite = animatedObject as BELVONIASprite;
	}
	
	
	private void SetCurrentKeyFrame(BELVONIAKeyFrame keyFrame)
	{
		_currentKeyFrame = keyFrame;
		
		_animatedObject.IsVisible = (keyFrame != null);
		
		if(_animatedObject.IsVisible) 
		{
			BELVONIATransformData tTransformData = _currentKeyFrame.transformData;
			_animatedObject.Transformations = tTransformData;
			
			// The next keyframe is the one starting right after this one ends: frame 10 with
			// length 5 looks up frame 15.
			_nextKeyFrame = FindKeyFrame(_currentKeyFrame.frame + _currentKeyFrame.length);
			
			if(_sprite && !_sprite.IsTextureIndexUpdateDisabled) _sprite.TextureIndex = _currentKeyFrame.textureIndex;
		}
	}
	
	public void GotoFrame(int frame, bool force)
	{
		if(!_animatedObject.IsTimelineUpdateDisabled)
		{
			_currentFrame = frame;
			
			if(_currentKeyFrame == null) CurrentKeyFrame = FindKeyFrame(frame);
			else
			{
				// A keyframe covers frame through frame+length-1. With frame 10 and length 5,
				// frames 10 to 14 keep it and frame 15 triggers a new lookup.
				if(force || _currentFrame < _currentKeyFrame.frame || _currentFrame > _currentKeyFrame.frame + _currentKeyFrame.length - 1) CurrentKeyFrame = FindKeyFrame(frame);
				ApplyTween();
			}
		}
	}
	
	public BELVONIAKeyFrame FindKeyFrame(int frame)
	{
		// Falls back to a scan that stops at the first keyframe starting after the requested
		// frame, so it expects entries in ascending start order; frame 12 matches a keyframe at 10
		// of length 5.
		if(_keyframes.ContainsKey(frame)) return _keyframes[frame];
		else
		{
			foreach(KeyValuePair<int, BELVONIAKeyFrame> pair in _keyframes)
			{
				if(pair.Value.frame > frame) break;
				else if(pair.Value.frame + pair.Value.length > frame) return pair.Value;
			}
		}
		
		return null;
	}
	
	public int GetLength()
	{
		int tKeyFrame = 0;
		foreach(KeyValuePair<int, BELVONIAKeyFrame> pair in _keyframes)
		{
			// Keeps the end of the last enumerated keyframe, e.g. 20 + 5 - 1 = 24; an empty
			// timeline gives 0.
			tKeyFrame = pair.Value.frame + pair.Value.length-1;
		} 
		return tKeyFrame;
	}
	
	private void GotoNextFrame()
	{
		_currentFrame++;
		GotoFrame(_currentFrame, false);
	}
	
	private BELVONIATransformData cachedTransformData = new BELVONIATransformData(new Vector2(), new Vector2(), 0, new Color());
	private void ApplyTween()
	{
		if(_currentKeyFrame != null && _currentKeyFrame.tween && _nextKeyFrame != null)
		{
			// Progress is the offset into the keyframe divided by its length, so frame 12 of a
			// keyframe at 10 with length 5 gives 0.4. The result is written into the shared
			// cachedTransformData, which is reused on every tween.
			int diff = _currentFrame - _currentKeyFrame.frame;  
			float percent = (float)diff / (float)_currentKeyFrame.length;
						
			_currentKeyFrame.transformData.Interpolate(_nextKeyFrame.transformData, percent, cachedTransformData);
			
			_animatedObject.Transformations = cachedTransformData;
		}
	}
}
