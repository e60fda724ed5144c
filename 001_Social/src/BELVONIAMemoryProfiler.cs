/*
 * Debug helper that, when its button is clicked, logs every loaded texture sorted by size together
 * with a megabyte total. It also offers listings of loaded animation clips and audio clips. It
 * builds on the base debug component's Awake/OnEnable setup. Each listing queries
 * Resources.FindObjectsOfTypeAll, so it covers everything loaded in memory and not only objects in
 * the scene, and it writes to the log only when LogManager.AllowsLog() is true.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class BELVONIAMemoryProfiler : BELVONIADebugComponent {
	
	public FPLUIButton button;
	
	public string textures2DUsed;
	
	/// <summary>
	/// Textures with these names get no line of their own in the texture log, but their sizes still
	/// count toward the total.
	/// </summary>
	private static readonly List<string> UNITY_TEXTURES_NAMES = new List<string>() { 
		"", 
		"Font Texture",
		"box", 
		"button active",
		"button hover",
		"button on hover",
		"button on",
		"button", 
		"horizontal scrollbar thumb",
		"horizontal scrollbar",
		"horizontalslider",
		"slider thumb active",
		"slider thumb",
		"slidert humb hover",
		"toggle active",
		"toggle hover",
		"toggle on hover",
		"toggle on",
		"toggle on active",
		"toggle",
		"vertical scrollbar thumb",
		"vertical scrollbar",
		"verticalslider",
		"window on",
		"window",
		"textfield",
		"textfield on",
		"textfield hover",
		"textfield hover"
	};
	
	/// <summary>
	/// Pairs a texture with its size from BELVONIATextureUtils.GetTextureMegabytes so the list can
	/// be ordered by size.
	/// </summary>
	private class TextureSizePair {
		public Texture texture;
		public float size;
		public TextureSizePair(Texture pTexture, float pSize) {
			texture = pTexture;
			size = pSize;
		}
	}
	
	/// <summary>
	/// Uses the inspector-assigned button or falls back to one on the same GameObject; assigning
	/// OnClick replaces any earlier handler instead of adding to it.
	/// </summary>
	void Start () {
		if(button == null) {
			button = GetComponent<FPLUIButton>();	
		}
		if(button) {
			button.OnClick = OnButtonClick;	
		}
	}
	
	private void OnButtonClick(FPLUIButton sender)
	{
		ListLoadedTextures();
	}
	
	/// <summary>
	/// Waits for Resources.UnloadUnusedAssets to finish before listing, so the output reflects
	/// memory after unused assets are released.
	/// </summary>
	private IEnumerator CleanUpAndListResources() {
		yield return Resources.UnloadUnusedAssets();
		ListLoadedTextures();
		ListLoadedAnimations();		
    }
	
	
	public void ListLoadedAnimations()
	{
		UnityEngine.Object[] resourceAnimations = Resources.FindObjectsOfTypeAll (typeof(AnimationClip));		
		string log = string.Empty;
		foreach (AnimationClip animClip in resourceAnimations) {
			log += "Resource animation clip = " + animClip.name + "\n";
		}
	
		if(LogManager.AllowsLog()) Debug.Log( log );
	}
	
	public static void ListLoadedTextures()
	{
		UnityEngine.Object[] resourceTextures = Resources.FindObjectsOfTypeAll (typeof(Texture));
		string log = string.Empty;
		float totalMegabytes = 0f;
		List<TextureSizePair> textures = new List<TextureSizePair>();
		
		foreach (Texture textureInResources in resourceTextures) {
			float textureSize = BELVONIATextureUtils.GetTextureMegabytes (textureInResources);
			textures.Add(new TextureSizePair(textureInResources, textureSize));
		}
		
		// Sorting before logging puts the largest textures first in the log.
		textures = textures.OrderByDescending( x => x.size ).ToList ();
		
		// Every texture adds to totalMegabytes, but a line is logged only for a texture over 0.03
		// MB whose name is not in UNITY_TEXTURES_NAMES; for example, sizes 2.0, 0.5 and 0.01 give
		// a total of 2.51 with lines for 2.0 and 0.5 only.
		foreach(TextureSizePair pair in textures) {
			totalMegabytes += pair.size;
			if(!UNITY_TEXTURES_NAMES.Contains( pair.texture.name ) && (pair.size > 0.03f )) {
				log += "Resource Texture = " + pair.texture.name +
					" width = " + pair.texture.width +
					" height = " + pair.texture.height + 
					" megabytes = " + pair.size +
					"\n";
			}
		}
		if(LogManager.AllowsLog()) Debug.Log( log );		
		if(LogManager.AllowsLog()) Debug.Log( "Texture megabytes = " + totalMegabytes );	
	}
	
	public void ListLoadedAudio()
	{
		UnityEngine.Object[] resourceAudio = Resources.FindObjectsOfTypeAll (typeof(AudioClip));
		
		string log = string.Empty;
		
		foreach (AudioClip clip in resourceAudio) {
			log += "Resource Audio = " + clip.name + 
				" length = " + clip.length + 
				" samples = " + clip.samples + 
		    	"\n";
		}
		
		UnityEngine.Object[] gameAudio = GameObject.FindObjectsOfType(typeof(AudioClip));
		
		foreach (AudioClip clip in gameAudio) {
			log += "GameObject Audio = " + clip.name + 
				" length = " + clip.length + 
				" samples = " + clip.samples + 				
		    	"\n";
		}
	}
}
