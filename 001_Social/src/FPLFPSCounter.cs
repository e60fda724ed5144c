/*
 * Shows a frames-per-second count in a text component and turns itself off outside debug builds;
 * frames are counted until more than a second has passed, then the count is written and reset.
 */
using UnityEngine;

public sealed class FPLFPSCounter : BELVONIADebugComponent 
{
	public BELVONIAText		text;

	private int			_framesSinceLastSecond;
	private float		_lastSecond;

	protected override void Awake()
	{
		base.Awake();

		if( text == null )
		{
			text		= this.GetComponent<BELVONIAText>();
			text.Text	= string.Empty;
		}
		if( Debug.isDebugBuild == false )
		{
			this.enabled = false;
		}
	}

	void Update()
	{
		UpdateRenderedFrame();
	}

	private void UpdateRenderedFrame()
	{
		if( Time.time > _lastSecond + 1.0f )
		{
			text.Text				= "FPS : " + _framesSinceLastSecond.ToString();
			
			_lastSecond				= Time.time;
			_framesSinceLastSecond	= 0;
		}
		else
		{
			// The frame that triggers a refresh is not counted, so the shown value covers the
			// frames after the previous refresh.
			_framesSinceLastSecond++;
		}
	}
}
