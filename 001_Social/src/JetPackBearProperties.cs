/*
 * A BearProperties variant that turns on emission for every turbine and sparkle particle system
 * when launching, and turns it off again once launched.
 */
using UnityEngine;

public class JetPackBearProperties : BearProperties
{
    #region Constants
    private const float MAX_NUMBER_OF_PARTICLES_TURBINES = 25;
    private const float MAX_NUMBER_OF_PARTICLES_SPARKLES = 15;
    #endregion

    public ParticleSystem[] turbinesEmitters;

    public ParticleSystem[] sparklesEmitters;

    protected override void PlayLaunchingEffects()
    {
        foreach (ParticleSystem emitter in turbinesEmitters)
        {
            // Emission is switched rather than the systems being stopped, so particles already
            // alive finish their lifetime after launch.
            emitter.enableEmission = true;
        }

        foreach (ParticleSystem particleEmitter in sparklesEmitters)
        {
            particleEmitter.enableEmission = true;
        }
    }

    protected override void PlayLaunchedEffects()
    {
        foreach (ParticleSystem emitter in turbinesEmitters)
        {
            emitter.enableEmission = false;
        }

        foreach (ParticleSystem particleEmitter in sparklesEmitters)
        {
            particleEmitter.enableEmission = false;
        }
    }

}
