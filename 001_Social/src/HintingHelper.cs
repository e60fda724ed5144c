/*
 * Fades a fixed set of renderers between their regular shader and color and a transparent shader
 * with a half-alpha gray. Each Make call moves every material color one Color.Lerp step, using
 * Time.deltaTime times a speed. Callers repeat the call each frame until it returns true.
 * MakeMoreTransparent swaps in the transparent shader on its first step, while MakeMoreOpaque
 * restores the regular shaders and colors only after the whole fade finishes. Initialize re-syncs
 * the two flags with the shaders actually in use.
 */
using UnityEngine;
using System.Collections.Generic;

public class HintingHelper
{
    private Shader _transparentShader = null;
    private bool _didSetTransparentShader = false;
    private bool _didSetOpaqueShader = false;
    
    /// <summary>
    /// When the constructor rejects mismatched lists, these one-element arrays remain; they hold a
    /// null renderer that every loop skips.
    /// </summary>
    private Renderer[] _renderers = new Renderer[1];
    private Shader[] _regularShaders = new Shader[1];
    private Color[] _regularStateColors = new Color[1];
    /// <summary>
    /// Color.gray has alpha 1, so it is the fully opaque target of the fade back.
    /// </summary>
    private Color _baseColor = Color.gray;
    private Color _tranparentColor = new Color( 0.5f, 0.5f, 0.5f, 0.5f );
    private const float TRANSPARENT_VALUE = 0.5f;
    private const float TRANSPARENTE_PROCESS_SPEED = 7.0f;
    /// <summary>
    /// A color whose alpha is within 0.05 of its target snaps to it and counts as finished.
    /// </summary>
    private const float MARGEN_ERROR = 0.05f;

    private const string MAIN_COLOR_PROPERTY = "_Color";
    private const string SPECULAR_COLOR_PROPERTY = "_SpecColor";
    private const string EMISSION_COLOR_PROPERTY = "_Emission";
    private const string SHININESS_COLOR_PROPERTY = "_Shininess";
    
    public HintingHelper( List<Renderer> pRenderersToManage,
                            List<Shader> pShadersOfRenderers,
                            List<Color> pRegularStateColors, Shader pTransparentShader ) {

        // All three lists must have equal counts because they are read by a shared index.
        if ( pRenderersToManage.Count == pShadersOfRenderers.Count && pShadersOfRenderers.Count == pRegularStateColors.Count ) {
            _renderers = pRenderersToManage.ToArray();
            _regularShaders = pShadersOfRenderers.ToArray();
            _regularStateColors = pRegularStateColors.ToArray();
        } else if ( LogManager.AllowsLog() ) {
            Debug.LogError("Inconsistent amount of renderers, shaders and colors. No renderers will be managed for transparency");
        }

        _transparentShader = pTransparentShader;
    }
    
    public void Initialize() {
        // The opaque flag is true when every non-null renderer uses its regular shader, and the
        // transparent flag is true when none does. Both are true when there are no usable
        // renderers.
        _didSetOpaqueShader = AllRenderersHaveRegularShader();
        _didSetTransparentShader = AllRenderersHaveTransparentShader();
    }
    
    public bool MakeMoreTransparent() {
        return MakeMoreTransparent( TRANSPARENTE_PROCESS_SPEED );
    }
    
    public bool MakeMoreTransparent( float pLerpSpeed ) {
        // On the first step the transparent shader is looked up by name and the color is set to
        // opaque gray, so the alpha fade starts from 1.
        if ( !_didSetTransparentShader )
        {
            _didSetTransparentShader = true;
            _didSetOpaqueShader = false;
            
            for (int i = 0; i < _renderers.Length; i++)
            {
                
                Renderer renderer = _renderers[i];
                
                if ( renderer != null && renderer.material != null ) {

                    // Asignar shader transparente
                    renderer.material.shader = Shader.Find(_transparentShader.name);
                    renderer.material.color = new Color ( 0.5f, 0.5f, 0.5f, 1.0f );
                }
            }
        }

        bool finishedProcess = true;

        for (int i = 0; i < _renderers.Length; i++)
        {

            Renderer renderer = _renderers[i];

            if(renderer != null && renderer.material != null && renderer.material.HasProperty(MAIN_COLOR_PROPERTY))
            {
                // Color.Lerp clamps t to 0–1. With deltaTime 0.02, t is 0.14, so alpha goes from 1
                // to 0.93 on the first step.
                Color color = Color.Lerp( renderer.material.GetColor(MAIN_COLOR_PROPERTY), _tranparentColor, Time.deltaTime * pLerpSpeed );
                
                if ( Mathf.Abs(color.a-_tranparentColor.a) < MARGEN_ERROR ){
                    color.a = _tranparentColor.a;
                    renderer.material.SetColor(MAIN_COLOR_PROPERTY, color );
                } else {
                    finishedProcess = false;
                    renderer.material.SetColor(MAIN_COLOR_PROPERTY, color );
                } 
            }
        }

        return finishedProcess;
    }
    
    public bool MakeMoreOpaque() {
        return MakeMoreOpaque( TRANSPARENTE_PROCESS_SPEED );
    }
    
    public bool MakeMoreOpaque( float pLerpSpeed ) {
        bool finishedProcess = true;
        
        for (int i = 0; i < _renderers.Length; i++)
        {
            
            Renderer renderer = _renderers[i];

            // Only renderers currently on the transparent shader are faded back.
            if ( renderer != null && renderer.material != null && renderer.material.shader == _transparentShader ) {

            	if(renderer.material.HasProperty(MAIN_COLOR_PROPERTY))
            	{
	                Color color = Color.Lerp( renderer.material.GetColor(MAIN_COLOR_PROPERTY), _baseColor, Time.deltaTime*pLerpSpeed );
	                
	                if ( Mathf.Abs(_baseColor.a-color.a) < MARGEN_ERROR ){
                        color.a = _baseColor.a;
                        renderer.material.SetColor(MAIN_COLOR_PROPERTY, color );
	                } else {
	                    finishedProcess = false;
	                    renderer.material.SetColor(MAIN_COLOR_PROPERTY, color );
	                } 
            	}
            }
        }

        // Shaders and colors are restored once, after every renderer has reached the target. The
        // flags flip so that a later MakeMoreTransparent swaps shaders again.
        if ( finishedProcess && !_didSetOpaqueShader )
        {
            _didSetOpaqueShader = true;
            _didSetTransparentShader = false;
            
            for (int i = 0; i < _renderers.Length; i++)
            {
                
                Renderer renderer = _renderers[i];

                if ( renderer != null ) {
                    Shader shader = _regularShaders[i];

                    if ( shader ) {
                        renderer.material.shader = Shader.Find(shader.name);
                    }

                    if(renderer.material.HasProperty(MAIN_COLOR_PROPERTY))
                    {
                       renderer.material.color = _regularStateColors[i];
                    }
                }
            }
        }

        return finishedProcess;
    }
    
    private void SetProperties( Material pMat, Color pColor ) {
        
        if(pMat.HasProperty(MAIN_COLOR_PROPERTY))
        {
            pMat.SetColor( MAIN_COLOR_PROPERTY, pColor );
        }
        
        if(pMat.HasProperty(SPECULAR_COLOR_PROPERTY))
        {
            pMat.SetColor( SPECULAR_COLOR_PROPERTY, pColor );
        }

        if(pMat.HasProperty(EMISSION_COLOR_PROPERTY))
        {
            pMat.SetColor( EMISSION_COLOR_PROPERTY, pColor );
        }

        if(pMat.HasProperty(SHININESS_COLOR_PROPERTY))
        {
            pMat.SetFloat( SHININESS_COLOR_PROPERTY, 0.0f );
        }        
    }
    
    /// <summary>
    /// Null renderers or materials are skipped and count as matching.
    /// </summary>
    public bool AllRenderersHaveRegularShader() {
        bool result = true;
        
        int shaderIndex = 0;
        foreach ( Renderer renderer in _renderers ) {
            if ( renderer != null && renderer.material != null ) {
                if( renderer.material.shader != _regularShaders[shaderIndex] ) {
                    result = false;
                    break;
                }
            }
            shaderIndex++;
        }
        
        return result;
    }
    
    /// <summary>
    /// This is not the negation of AllRenderersHaveRegularShader: a mix of shaders makes both
    /// methods return false.
    /// </summary>
    public bool AllRenderersHaveTransparentShader() {
        bool result = true;
        
        int shaderIndex = 0;
        foreach ( Renderer renderer in _renderers ) {
            if ( renderer != null && renderer.material != null ) {
                if( renderer.material.shader == _regularShaders[shaderIndex] ) {
                    result = false;
                    break;
                }
            }
            shaderIndex++;
        }
        
        return result;
    }
}
