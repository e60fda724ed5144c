/*
 * A BearProperties variant that plays the gun recoil clip on launch, if that clip exists, and
 * reports gunTransform as its fire source point.
 */
using UnityEngine;

public class SnowBallGunBearProperties : BearProperties {

    private const string SHOOT_ANIMATION_NAME = "gfx_snowballgun_recoil_anim";

    public Animation shootAnimation;

    public Transform gunTransform;
    public Transform shootEffectPosition;

    protected override void PlayLaunchingEffects()
    {
        if (shootAnimation && shootAnimation.GetClip(SHOOT_ANIMATION_NAME))
        {
            // Stopping first makes the clip restart from its beginning.
            shootAnimation.Stop();
            shootAnimation.Play(SHOOT_ANIMATION_NAME);
        }
    }

    public override Transform GetFireSourcePoint()
    {
        return gunTransform;
    }
}
