/*
 * Collects an object's renderers, with their original shaders and colors, and wraps them in a
 * HintingHelper that fades them to a transparent look. Start fills three parallel lists, builds
 * the helper and registers with HintingManager; OnDestroy unregisters. The manager sets
 * ShouldKeepChangingShaders whenever its HintActivator is assigned. FixedUpdate then steps the
 * fade toward transparent or back to opaque each tick until the helper reports completion. The
 * sphere queries build separate helpers for subsets of the same renderers.
 */
using UnityEngine;
using System.Collections.Generic;

public class HintingController : MonoBehaviour
{
    public Shader _transparentShader = null;
    public bool includeChildren = true;
    /// <summary>
    /// Set to true by the HintingManager.HintActivator setter, and cleared once a fade step reports
    /// completion.
    /// </summary>
    private bool _shouldKeepChangingShaders = false;
    
    /// <summary>
    /// The three lists are parallel: index i of each describes the same renderer, and ApplyRender
    /// adds to all of them or to none.
    /// </summary>
    private List<Renderer> _renderers = new List<Renderer>();
    private List<Shader> _regularShaders = new List<Shader>();
    private List<Color> _regularColors = new List<Color>();
    
    private HintingHelper _renderersHelper = null;
    
    private Shader _regularShader = null;
    /// <summary>
    /// Becomes true once any helper from this controller has been handed out or faded. It gates the
    /// fade back to opaque so controllers never touched skip it.
    /// </summary>
    private bool _hasMadeObjectsTransparent = false;

    private Renderer[] childRenderers;
    private Renderer renderers;

    //Getter/Setter
    public bool ShouldKeepChangingShaders
    {
        get { return _shouldKeepChangingShaders; }
        set { _shouldKeepChangingShaders = value; }
    }

    void Start()
    {
        if (includeChildren)
        {
            childRenderers = gameObject.GetComponentsInChildren<Renderer>();
        }
        else
        {
            renderers = gameObject.GetComponent<Renderer>();
        }

        if (includeChildren && childRenderers != null)
        {
            foreach (Renderer childRenderer in childRenderers)
            {
                ApplyRender(childRenderer);
            }
        }
        else
        {
            ApplyRender(renderers);
        }

        // Built only after the lists are filled; the HintingHelper constructor copies them into
        // arrays, so later list changes do not reach it.
        _renderersHelper = new HintingHelper(_renderers, _regularShaders, _regularColors, _transparentShader);
        // Registration lets the manager re-arm this controller and include it in sphere queries.
        HintingManager.Instance.AddHintingController(this);
    }

    private void ApplyRender(Renderer renderers)
    {
        if (renderers != null && renderers.sharedMaterial != null)
        {
            _renderers.Add(renderers);
            _regularShaders.Add(renderers.sharedMaterial.shader);

            // Materials without a _Color property record white so that the color list stays
            // aligned with the renderer list.
            if (renderers.sharedMaterial.HasProperty("_Color"))
            {
                _regularColors.Add(renderers.sharedMaterial.color);
            }
            else
            {
                _regularColors.Add(Color.white);
            }
        }
        else if (renderers != null && LogManager.AllowsLog())
        {
            Debug.LogError(renderers.gameObject.name + " DOESNT HAVE SHARED MATERIAL");
        }
    }

    void OnDestroy()
    {
        HintingManager.Instance.RemoveHintingController(this);
    }
    
    public void FixedUpdate() {
        if ( _renderersHelper != null && ShouldKeepChangingShaders ) {

            // Initialize re-reads the current shaders each tick before stepping. The Make methods
            // return true when finished, which clears the flag and stops further steps.
            if( HintingManager.Instance.HintActivator ) {
                _renderersHelper.Initialize();
                ShouldKeepChangingShaders = !_renderersHelper.MakeMoreTransparent();
                _hasMadeObjectsTransparent = true;
            } 
            else if( _hasMadeObjectsTransparent ) {
                _renderersHelper.Initialize();
                ShouldKeepChangingShaders = !_renderersHelper.MakeMoreOpaque();
            }
        }      
    }
    
    /// <summary>
    /// Marks this controller as transparent so that, when the hint turns off, FixedUpdate fades its
    /// renderers back too.
    /// </summary>
    public HintingHelper CopyOfHintingHelper() {
        _hasMadeObjectsTransparent = true;
        return new HintingHelper(_renderers, _regularShaders, _regularColors, _transparentShader);
    }
    
    public HintingHelper HelperForRenderersWithinSphere( Vector3 pCenter, float pRadius ) {
        // A single sphere is handled as its intersection with itself.
        return HelperForRenderersWithinSpheresIntersection( pCenter, pRadius, pCenter, pRadius );
    }
    
    public HintingHelper HelperForRenderersWithinSpheresIntersection( Vector3 pCenterOne, float pRadiusOne, Vector3 pCenterTwo, float pRadiusTwo ) 
    {
        List<Renderer> rendersSubset = new List<Renderer>();
        List<Shader> shadersSubset = new List<Shader>();
        List<Color> colorsSubset = new List<Color>();
        
        int index = 0;

        // index follows the position in the parallel lists so the matching shader and color are
        // copied. Renderers tagged "Wall" are never included.
        foreach ( Renderer renderer in _renderers) 
        {   //Si el renderer actual está en dentro del área de la esfera definida por el centro y el radio
            if (    Vector3.Distance( renderer.transform.position, pCenterOne ) <= pRadiusOne && 
                    Vector3.Distance( renderer.transform.position, pCenterTwo ) <= pRadiusTwo && renderer.gameObject.tag != "Wall") 
            {
                rendersSubset.Add( renderer );
                shadersSubset.Add( _regularShaders[index] );
                colorsSubset.Add( _regularColors[index] );
            }
            index++;
        }
        
        // Returns null when no renderer lies in both spheres; the manager skips nulls.
        if ( rendersSubset.Count > 0 ) {
            
            _hasMadeObjectsTransparent = true;
            
            return new HintingHelper( 
                                rendersSubset, 
                                shadersSubset,
                                colorsSubset,
                                _transparentShader );
        }
        
        return null;
    }

    public HintingHelper GetHintingHelper()
    {
        return _renderersHelper;
    }
}
