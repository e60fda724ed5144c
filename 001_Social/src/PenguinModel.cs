/*
 * Holds a set of particle systems assigned in the inspector for a penguin model.
 */
using UnityEngine;

public class PenguinModel : MonoBehaviour
{
	public ParticleSystem[] particles;
}
