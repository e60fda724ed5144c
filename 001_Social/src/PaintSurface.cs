/*
 * Shows the frame named by textureLabel on the texture sprite, at Start and again each time
 * PaintController relabels it. It warns and stops if the label or the sprite is missing.
 */
using UnityEngine;

public class PaintSurface : MonoBehaviour 
{
	/// <summary>
	/// The color that PaintController blends painted vertices toward.
	/// </summary>
	public Color textureColor;
	public string textureLabel;
	public BELVONIAAnimatedSprite textureImage;
	
	// Use this for initialization
	void Start () 
	{
		Initialize();
	}
	
	public void Initialize ()
	{
		if( textureLabel == string.Empty )
		{
			if(LogManager.AllowsLog())
			{
				Debug.LogWarning("The texture label need to be set. GameObject = " + gameObject.name);
			}
			
			return;
		}
		
		if( textureImage == null )
		{
			if(LogManager.AllowsLog())
			{
				Debug.LogWarning("The texture animated sprite need to be set. GameObject = " + gameObject.name);
			}	
			
			return;
		}
		
		textureImage.GotoAndStop( textureLabel );
	}
}
