/*
 * Holds the left and right ice, snow and dust emitters of a trail rig, whose emission
 * BearTrailEffect sets in pairs.
 */
using UnityEngine;

public class TrailParticles : MonoBehaviour {
	
	public ParticleEmitter leftIce;
	public ParticleEmitter rightIce;
	public ParticleEmitter leftSnow;
	public ParticleEmitter rightSnow;
	public ParticleEmitter leftDust;
	public ParticleEmitter rightDust;
}
