/*
 * Runs the penguin's preview loop. It waits a frame and holds the idle with particles off for 2
 * seconds. Then it repeats the named clip with particles on for the clip's length, followed by the
 * idle with particles off for 3 to 6 seconds.
 */
using System.Collections;

using UnityEngine;

public class PolarCavePenguinAnimation : MonoBehaviour
{
	private const string NORMAL_IDLE = "penguin_idle1_anim";
	
	private const float MIN_IDLE_REPEAT = 3.0f;
	private const float MAX_IDLE_REPEAT = 6.0f;
	
	public string animationName;
	
	public ParticleSystem[] particles;
	
	public void PlayPolarCaveAnimations()
	{
		// Stops the running loop first, so calling this again restarts the loop rather than
		// running two at once.
		StopAllCoroutines();
		StartCoroutine(ChangeAnimation());
	}
	
	private IEnumerator ChangeAnimation()
	{
		// The first step runs one frame after the call.
		yield return null;
		
		DisableParticles();
		animation.Play(NORMAL_IDLE);
		
		yield return new WaitForSeconds(2.0f);
		
		while(true)
		{
			EnableParticles();
			animation.CrossFade(animationName);
			yield return new WaitForSeconds(animation.GetClip(animationName).length);
			
			DisableParticles();
			animation.CrossFade(NORMAL_IDLE);
			yield return new WaitForSeconds(Random.Range(MIN_IDLE_REPEAT, MAX_IDLE_REPEAT));
		}
	}
	
	private void EnableParticles() {
		foreach (ParticleSystem particle in particles) {
			particle.Play();
		}
	}
	
	private void DisableParticles() {
		foreach (ParticleSystem particle in particles) {
			particle.Stop();
		}
	}
}
