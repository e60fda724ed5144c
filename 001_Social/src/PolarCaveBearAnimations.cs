/*
 * Loops a bear's idle animations: the bear's own clip, then idle1 for 3 to 6 seconds, then idle2
 * for the length of its clip, then idle1 again, and round. The loop starts each time the component
 * is enabled.
 */
using System.Collections;

using UnityEngine;

public class PolarCaveBearAnimations : MonoBehaviour
{
	private const string idle1 = "bear_stand_up_idle1_anim";
	private const string idle2 = "bear_stand_up_idle2_anim";
	
	private const float MIN_IDLE_REPEAT = 3.0f;
	private const float MAX_IDLE_REPEAT = 6.0f;
	
	public string bearName;
	
	private string specialAnim;
	
	private void OnEnable()
	{
		StartCoroutine(ChangeAnimation());
	}
	
	private IEnumerator ChangeAnimation()
	{
		// The clip name is built from bearName; for example "cowboy" gives
		// "bear_cowboy_stand_idle_anim". The Animation must contain that clip or GetClip fails.
		specialAnim = "bear_" + bearName + "_stand_idle_anim";
		
		while(true)
		{
			animation.CrossFade(specialAnim);
			yield return new WaitForSeconds(animation.GetClip(specialAnim).length);
			
			animation.CrossFade(idle1);
			// Random.Range with floats picks any duration from 3 to 6 seconds.
			yield return new WaitForSeconds(Random.Range(MIN_IDLE_REPEAT, MAX_IDLE_REPEAT));
			
			animation.CrossFade(idle2);
			yield return new WaitForSeconds(animation.GetClip(idle2).length);
			
			animation.CrossFade(idle1);
			yield return new WaitForSeconds(Random.Range(MIN_IDLE_REPEAT, MAX_IDLE_REPEAT));
		}
	}
}
