/*
 * Plays the overlay's intro on Start; Remove plays the outro and destroys the object once the
 * sprite stops, checking each frame, or destroys it at once if Start has not run yet.
 */
using UnityEngine;
using System.Collections;

public class DarkOverlay : MonoBehaviour {

	private BELVONIAAnimatedSprite _sprite;
	
	// Use this for initialization
	void Start () {
		_sprite = GetComponent<BELVONIAAnimatedSprite>();
		_sprite.GotoAndPlay("intro");
	}

	public void Remove()
	{
		if (_sprite != null)
		{
			_sprite.GotoAndPlay("outro");
			StartCoroutine(CheckEnded());
		}
		else
		{
			Destroy(gameObject);
		}
	}

	private IEnumerator CheckEnded()
	{
		while (true)
		{
			if (_sprite.IsPlaying)
			{
				yield return null;
			}
			else
			{
				Destroy(gameObject);
				break;
			}
		}
	}
	
}
