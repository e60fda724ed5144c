/*
 * Works out, for one bear and its tube, which Animation clip name to play for each BEAR_ANIMATION
 * slot, and gives subclasses hooks for effects, prop visibility and asset unloading. A static
 * suffix table is shared by all instances and built once on the first Awake. Each suffix is joined
 * with the bear's name to form a clip name, which is kept only if the bear's or tube's Animation
 * component has that clip. Each instance fills its arrays first from its own clips, then fills any
 * slot still empty from the "regular" clips. Lookups fall back to slot 0 when a slot stayed empty.
 */
using System.Linq;
using UnityEngine;

public class BearProperties : MonoBehaviour
{
    public enum EFFECT_STATUS
    {
        IDLE,
        LAUNCHING,
        LAUNCHED,
        DONE
    }

    /// <summary>
    /// Shared suffix table indexed by BEAR_ANIMATION; of its 36 slots, those not assigned in Awake
    /// stay null, so PopulateAnims never tries them.
    /// </summary>
    static private string[] animationNames;

    private string[] bearAnims;
    private string[] tubeAnims;
    public string bearName;

    public GameObject tube;
    public GameObject bear;
    public GameObject rangeVisualCue;
    public GameObject prop;
	
	/// <summary>
	/// Scratch state set by PopulateBearAnims or PopulateTubeAnims just before PopulateAnims, and
	/// read by AddNameIfExists to build names, so PopulateAnims must only be reached through those
	/// two.
	/// </summary>
	private string partName;
	private string boostName;

    private void Awake()
    {
        // Only the first instance to wake builds the table; later instances reuse it.
        if(animationNames == null)
        {
            animationNames = new string[36];

            animationNames[ (int) BEAR_ANIMATION.IDLE ] = "idle";
            animationNames[ (int) BEAR_ANIMATION.STEER_LEFT ] = "steering_left";
            animationNames[ (int) BEAR_ANIMATION.STEER_RIGHT ] = "steering_right";
            animationNames[ (int) BEAR_ANIMATION.HANDS_UP ] = "hangloose";
            animationNames[ (int) BEAR_ANIMATION.COVER_EYES ] = "hands_over_eyes";
            animationNames[ (int) BEAR_ANIMATION.EARS_DOWN ] = "ears_down";
            animationNames[ (int) BEAR_ANIMATION.SCOOCH_BACK ] = "scooch_back";
            animationNames[ (int) BEAR_ANIMATION.ACTIVATE ] = "boost";
            animationNames[ (int) BEAR_ANIMATION.SLINGSHOT ] = "shootslingshoot";
            animationNames[ (int) BEAR_ANIMATION.WINGS_START ] = "boost_in";
            animationNames[ (int) BEAR_ANIMATION.WINGS_LOOP ] = "boost_loop";
            animationNames[ (int) BEAR_ANIMATION.WINGS_STOP ] = "boost_out";
            animationNames[ (int) BEAR_ANIMATION.WINGS_STEER_LEFT_FLYING ] = "steering_left_flying";
            animationNames[ (int) BEAR_ANIMATION.WINGS_STEER_RIGHT_FLYING ] = "steering_right_flying";
            animationNames[ (int) BEAR_ANIMATION.WINGS_FLAP ] = "flap";
            // Same suffix as WINGS_LOOP, so both slots resolve to one clip name; JET_PACK_OUT and
            // WINGS_STOP share "boost_out" the same way.
            animationNames[ (int) BEAR_ANIMATION.JET_PACK_LOOP ] = "boost_loop";
            animationNames[ (int) BEAR_ANIMATION.LAB_VIAL_THROW_LEFT ] = "boost_throw_left";
            animationNames[ (int) BEAR_ANIMATION.LAB_VIAL_THROW_RIGHT ] = "boost_throw_right";
            animationNames[ (int) BEAR_ANIMATION.JET_PACK_OUT ] = "boost_out";
            animationNames[ (int) BEAR_ANIMATION.IN_MOTION_IDLE ] = "idle_in_motion";
            animationNames[ (int) BEAR_ANIMATION.IN_MOTION_STEER_LEFT ] = "steering_left_in_motion";
            animationNames[ (int) BEAR_ANIMATION.IN_MOTION_STEER_RIGHT ] = "steering_right_in_motion";
            animationNames[ (int) BEAR_ANIMATION.ALTERNATIVE_IDLE ] = "idle_alternative";
            animationNames[ (int) BEAR_ANIMATION.BOUNCE ] = "bouncing";
        }

        // Sized like the static table, since PopulateAnims indexes both with the same i.
        bearAnims = new string[36];
        tubeAnims = new string[36];

        PopulateBearAnims( this.bearName, this.bearAnims );
        
        // This second pass fills only the slots the bear's own clips left null; for example, a
        // bear without its own steering_left clip gets "bear_regular_steering_left_anim".
        if( this.bearName != "regular" )
        {
            PopulateBearAnims( "regular", this.bearAnims );
        }
        
        PopulateTubeAnims( this.bearName, this.tubeAnims );

        if( this.bearName != "regular" )
        {
            PopulateTubeAnims( "regular", this.tubeAnims );
        }
    }

	/// <summary>
	/// Warns about each clip on the bear or tube whose state name was not chosen for any slot, but
	/// only when LogManager allows logging.
	/// </summary>
	private void CheckThatAnimationsAreUsed() {
		foreach( AnimationState state in bear.animation)
		{
			if( !this.bearAnims.Contains( state.name ) && LogManager.AllowsLog() )
            {
				Debug.LogWarning( "UNUSED ANIMATION: " + state.name );
            }
		}

		foreach( AnimationState state in tube.animation)
		{
			if( !this.tubeAnims.Contains( state.name ) && LogManager.AllowsLog() )
            {
				Debug.LogWarning( "UNUSED ANIMATION: " + state.name );
            }
		}
	}

    private void PopulateBearAnims(string boost, string[] animations)
    {
		partName = "bear_";
		boostName = boost;
		
		PopulateAnims( animations, this.bear.animation );
    }

    private void PopulateTubeAnims(string boost, string[] animations)
    {
		partName = "tube_";
		boostName = boost;
		
		PopulateAnims( animations, this.tube.animation );
    }

    private void PopulateAnims(string[] animations, Animation pAnimation)
    {	
        for (int i = 0; i < BearProperties.animationNames.Length; i++)
        {
            // Skipping slots that are already set is what makes the "regular" pass act only as a
            // fallback.
            if (BearProperties.animationNames[i] != null && animations[i] == null)
            {
                AddNameIfExists(i, animations, pAnimation);
            }
        }

        // These defaults run at the end of each pass, so an empty in-motion slot copies the plain
        // slot, which may itself be null. A slot filled this way counts as set, so the later
        // "regular" pass keeps it and does not replace it with a regular in-motion clip.
        DefaultIfNotPresent(BEAR_ANIMATION.IN_MOTION_IDLE, BEAR_ANIMATION.IDLE, animations);
        DefaultIfNotPresent(BEAR_ANIMATION.IN_MOTION_STEER_LEFT, BEAR_ANIMATION.STEER_LEFT, animations);
        DefaultIfNotPresent(BEAR_ANIMATION.IN_MOTION_STEER_RIGHT, BEAR_ANIMATION.STEER_RIGHT, animations);
    }

    private void DefaultIfNotPresent(BEAR_ANIMATION specificAnim,  BEAR_ANIMATION defaultAnim, string[] animations)
    {
        if(animations[ (int) specificAnim] == null)
        {
            animations[ (int) specificAnim] = animations[ (int) defaultAnim];
        }
    }

    private void AddNameIfExists(int id, string[] animations, Animation pAnimation)
    {
		// For the tube pass with boostName "regular" and the "idle" suffix, this builds
		// "tube_regular_idle_anim".
		string animationName = partName + boostName + "_" + BearProperties.animationNames[id] + "_anim";
		
        // Unity's Animation indexer returns null when no state has that name, so a missing clip
        // leaves the slot null.
        if( pAnimation[ animationName ] != null )
        {
            animations[id] = animationName;
        }
    }
	
	/// <summary>
	/// An empty slot falls back to slot 0, which is itself null if no clip was found for it.
	/// </summary>
	public string GetBearAnimationName( BEAR_ANIMATION pAnimation )
	{
		if( this.bearAnims[ (int) pAnimation ] != null )
		{
			return this.bearAnims[ (int) pAnimation ];
		}
		else
		{
			return this.bearAnims[ 0 ];
		}
    }

    public string GetTubeAnimationName(BEAR_ANIMATION pAnimation)
    {
		if( this.tubeAnims[ (int) pAnimation ] != null )
		{
			return this.tubeAnims[ (int) pAnimation ];
		}
		else
		{
			return this.tubeAnims[ 0 ];
		}
    }

    /// <summary>
    /// Toggles the whole prop hierarchy and, separately, its SkinnedMeshRenderer, so the prop must
    /// carry that component.
    /// </summary>
    public virtual void SetVisibleProp( bool pVisible )
    {
        if( this.prop != null )
        {
            this.prop.SetActiveRecursively( pVisible );
            this.prop.GetComponent<SkinnedMeshRenderer>().enabled = pVisible;
        }
        else if( LogManager.AllowsLog() )
        {
            Debug.LogWarning( "Couldn't find balloon game object in Circus Visual Bear!" );
        }
    }

    /// <summary>
    /// Sends each status to its overridable hook; in this class only DONE has any effect.
    /// </summary>
    public virtual void PlayStatusAnimations( EFFECT_STATUS pStatus )
    {
        switch( pStatus )
        {
            case EFFECT_STATUS.IDLE:
                PlayIdleEffects();
                break;
            case EFFECT_STATUS.LAUNCHING:
                PlayLaunchingEffects();
                break;
            case EFFECT_STATUS.LAUNCHED:
                PlayLaunchedEffects();
                break;
            case EFFECT_STATUS.DONE:
                PlayDoneEffects();
                break;
        }
    }

    /// <summary>
    /// Only animation clips are unloaded here; texture unloading is done separately by
    /// DestroyTextures.
    /// </summary>
    public virtual void DestroyAllAssets()
    {
        DestroyAnimationClips();
    }

    protected virtual void DestroyTextures()
    {			
        // Gathers renderers from both the bear and tube hierarchies, then unloads each non-null
        // main texture.
        Renderer[] renderer_array = UIUtils.FindComponentsRecursive<Renderer>( bear ).Concat( UIUtils.FindComponentsRecursive<Renderer>( tube ) ).ToArray();
		
        foreach( Renderer renderer in renderer_array )
        {
            if( renderer != null && renderer.material != null && renderer.material.mainTexture != null )
            {
                Resources.UnloadAsset( renderer.material.mainTexture );
            }
        }
    }

    protected virtual void DestroyAnimationClips()
    {
        // Unloads every clip on the bear and the tube, while the name arrays still hold the names
        // that point to them.
        foreach( AnimationState state in bear.animation)
        {
            Resources.UnloadAsset( state.clip );
        }

        foreach( AnimationState state in tube.animation)
        {
            Resources.UnloadAsset( state.clip );
        }
    }

    /// <summary>
    /// This base version returns null, as do the other source-point and Tesla-coil getters below,
    /// so callers get a transform only from a subclass that overrides them.
    /// </summary>
    public virtual Transform GetFireSourcePoint()
    {
        return null;
    }

    public virtual Transform GetLabVialSourcePoint()
    {
        return null;
    }

    public virtual Transform GetHorseShoeSourcePoint()
    {
        return null;
    }
	
	public virtual Transform GetLeftTeslaCoilTransform()
	{
		return null;
	}
	
	public virtual Transform GetRightTeslaCoilTransform()
	{
		return null;
	}
	
	public virtual Transform GetLeftLogicTeslaCoilCenter()
	{
		return null;
	}
	
	public virtual Transform GetRightLogicTeslaCoilCenter()
	{
		return null;
	}

    protected virtual void PlayIdleEffects()
    {    
    }

    protected virtual void PlayLaunchingEffects()
    {    
    }

    protected virtual void PlayLaunchedEffects()
    {    
    }

    protected virtual void PlayDoneEffects()
    {    
        // When the effect finishes, hides the range cue if one is assigned.
        if( rangeVisualCue )
        {
            rangeVisualCue.SetActiveRecursively( false );
        }
    }
}
