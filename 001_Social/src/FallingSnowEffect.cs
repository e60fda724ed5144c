/*
 * On start, destroys the assigned ParticleSystem component, if one is set, and leaves the rest of
 * the object in place.
 */
using UnityEngine;

public class FallingSnowEffect : MonoBehaviour
{
    public ParticleSystem particleSystem;
    private float defaultEmissionRate;

    void Start()
    {
        if (particleSystem != null)
        {
            Destroy(particleSystem);
        }
    }
}
