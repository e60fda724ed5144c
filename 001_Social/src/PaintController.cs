/*
 * Paints terrain by blending mesh vertex colors under a brush. Initialize caches the terrain mesh
 * and wires the sliders and the texture group, and Start may clear the colors and selects the
 * first texture. While the left mouse button is held, Update casts a ray onto terrainLayer and
 * moves the vertex colors inside the selected Brush toward the selected PaintSurface color.
 * SetTerrainsInfo labels the four texture buttons from the environment config. GetTerrainColors
 * and LoadTerrainColors let the level editor save and restore the paint.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class PaintController : MonoBehaviour
{
	public LevelEditor levelEditor;
	#region Public fields
	public event System.Action BeforePaint;
	
	public FPLUICheckBoxGroup _brushButtonsGroup;
	public FPLUICheckBoxGroup _textureButtonsGroup;
	
	public FPLUICheckBox smallBrushButton;
	public FPLUICheckBox mediumBrushButton;
	public FPLUICheckBox bigBrushButton;
	
	public FPLUICheckBox textureButton1;
	public FPLUICheckBox textureButton2;
	public FPLUICheckBox textureButton3;
	public FPLUICheckBox textureButton4;
	
	public BELVONIAText textButton1;
	public BELVONIAText textButton2;
	public BELVONIAText textButton3;
	public BELVONIAText textButton4;
	
	public FPLUISlider brushScrollBar;
	public FPLUISlider blendFactorScrollBar;
	
	public BELVONIAText blendFactorText;
	public BELVONIAText brushSizeText;
	
	public string terrainLayer;
	public Camera terrainCamera;
	public GameObject terrain;
	public GameObject brushVisualCue;
	public CircleCue circle;
	#endregion
	
	#region Private fields
	private float _selectedBrushRadius;
	/// <summary>
	/// Segment count passed to the circle cue each time its size changes.
	/// </summary>
	private const int _circleCueVertex = 20;
	
	private Color _selectedColor;
	
	private Mesh _terrainMesh;
	private MeshFilter _terrainMeshFilter;
	
	private PaintSurface _selectedSurface;
	public Brush _selectedBrush;
	
	private Color[] _paintedColors;
	
	/// <summary>
	/// Scale between slider percentage and brush radius: a percentage of 0.4 gives a radius of 0.4
	/// * 25 = 10.
	/// </summary>
	private const int _globalBrushSize = 25;
	/// <summary>
	/// Radius taken from brushSizeText at Initialize; text "0.4" gives 10, and every brush switch
	/// returns to this value.
	/// </summary>
	private float _initialBrushSize;
	
	/// <summary>
	/// While true, Start clears all vertex colors; ResetTerrain sets it back to false.
	/// </summary>
	private bool _resetOnStart = true;
	public bool ResetOnStart 
	{
		get { return _resetOnStart; }
		set { _resetOnStart = value; }
	}
	#endregion
	
	/// <summary>
	/// Uses sharedMesh, so the painting changes the mesh asset itself, which every object using
	/// that mesh shares. The button labels are then reloaded for the new terrain.
	/// </summary>
	public void SetTerrain( GameObject pTerrain )
	{
		terrain = pTerrain;
		_terrainMeshFilter = pTerrain.GetComponent<MeshFilter>();
		_terrainMesh = _terrainMeshFilter.sharedMesh;
		
		SetTerrainsInfo();
	}
	
	public void SetCamera(Camera pCamera)
	{
		terrainCamera= pCamera;
	}
	#region Monobehaviour methods
	
	/// <summary>
	/// Must run before Start when terrain was set in the scene, because ResetTerrain reads
	/// _terrainMesh, and only this method or SetTerrain assigns it.
	/// </summary>
	public void Initialize()
	{
		if( terrain )
		{
			_terrainMeshFilter = terrain.GetComponent<MeshFilter>();
			_terrainMesh = _terrainMeshFilter.sharedMesh;
		}
		else
		{
			if(LogManager.AllowsLog())
			{
				Debug.LogWarning( "There is not a mesh associated with the painter" );
			}
		}
		
		_textureButtonsGroup.OnSelectedCheckBoxChanged = new FPLUICheckBoxGroup.OnSelectedCheckBoxChangedDelegate(OnSelectedTextureChanged);
		
		// float.Parse throws FormatException if the label does not hold a number.
		float blendFactor = float.Parse( blendFactorText.Text );
		
//		This is necessary for the rest of the initializaton
		_initialBrushSize = float.Parse ( brushSizeText.Text ) * _globalBrushSize;

		//	Change the values of the controller and input according to the first texts
		blendFactorScrollBar.ScrollPercentage = blendFactor;
		// Equals the parsed text value, so the slider starts in step with the text.
		brushScrollBar.ScrollPercentage = _initialBrushSize / _globalBrushSize;
		
		changeVisualCueSize(_initialBrushSize, _initialBrushSize, _circleCueVertex);
		
		//	Setting the inital brush radius
		if(_selectedBrush) _selectedBrush.brushRadius = _initialBrushSize;
		
		brushScrollBar.OnSliderScroll = new FPLUISlider.OnSliderScrollDelegate(OnBrushSliderScroll);
		blendFactorScrollBar.OnSliderScroll = new FPLUISlider.OnSliderScrollDelegate(OnBlendFactorSliderScroll);		
		
		if(smallBrushButton!=null)
		smallBrushButton.enabled = false;
		
		if(mediumBrushButton!=null)
		mediumBrushButton.enabled = false;
		
		if(bigBrushButton!=null)
		bigBrushButton.enabled = false;
		
		_selectedBrush.brushRadius = _initialBrushSize;
	}
	
	
	#region Event Callbacks
	void OnBrushSliderScroll( FPLUISlider sender )
	{
		// For example, a percentage of 0.6 gives a radius of 15, which is applied to both the
		// brush and the circle cue.
		float newBrushRadius = sender.ScrollPercentage * _globalBrushSize;
		
		if(_selectedBrush) 
		{	
			_selectedBrush.brushRadius = newBrushRadius;	
		}
		
		changeVisualCueSize(newBrushRadius, newBrushRadius, _circleCueVertex);
		
		// The text shows one decimal place: 0.46 becomes 4.6, rounds to 5, and displays as 0.5.
		brushSizeText.Text = ( Mathf.Round( sender.ScrollPercentage * 10 ) / 10 ).ToString();
	}
	void OnBlendFactorSliderScroll( FPLUISlider sender )
	{
		blendFactorText.Text = ( Mathf.Round( sender.ScrollPercentage * 10 ) / 10 ).ToString();
	}
	/// <summary>
	/// Selecting a brush resets its radius to the initial size, not to the current slider position.
	/// </summary>
	void OnSelectedBrushChanged( FPLUICheckBoxGroup sender )
	{
		FPLUICheckBox selectedButton = sender.SelectedCheckBox;
		
		if(selectedButton.gameObject.GetComponent<Brush>())
		{
			_selectedBrush = selectedButton.gameObject.GetComponent<Brush>();
			
			//	Setting the slider to the default value in order to keep the size between brushes
			_selectedBrush.brushRadius = _initialBrushSize;
		}
		else
		{
			if(LogManager.AllowsLog())
			{
				Debug.LogError("The selected brush button does not have an associated Brush script");
			}
		}
	}
	/// <summary>
	/// Only a checkbox that carries a PaintSurface component becomes the paint target; otherwise
	/// the previous surface stays selected.
	/// </summary>
	void OnSelectedTextureChanged( FPLUICheckBoxGroup sender )
	{
		FPLUICheckBox selectedButton = sender.SelectedCheckBox;
		
		if(selectedButton.gameObject.GetComponent<PaintSurface>())
		{
			_selectedSurface = selectedButton.gameObject.GetComponent<PaintSurface>();
		}
		else
		{
			if(LogManager.AllowsLog())
			{
				Debug.LogError("The selected surface button does not have the script PaintSurface associated to it");
			}
		}
	}
	#endregion
	// Use this for initialization
	void Start ()
	{
		if( _resetOnStart )
		{
			ResetTerrain();
		}


		// Selecting the first texture runs OnSelectedTextureChanged, which sets _selectedSurface;
		// Update does nothing until a surface is selected.
		_textureButtonsGroup.SelectedCheckBox = textureButton1;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// If any reference is missing, nothing is painted and a warning is logged every frame.
		if( terrain != null && _terrainMesh != null && _terrainMeshFilter != null && terrainCamera != null &&
				_selectedBrush !=null && _selectedSurface !=null )
		{
			showVisualCue();
		
			// BeforePaint fires once per press, in the same frame as the first paint step, because
			// it is checked before GetMouseButton.
			if( Input.GetMouseButtonDown(0) )
			{
				if( BeforePaint != null )
				{
					BeforePaint();
				}
			}
		
			if( Input.GetMouseButton(0) )
			{
				//	Calculate the ray and cast it
				Ray terrainRay = terrainCamera.ScreenPointToRay( Input.mousePosition );
				Debug.DrawRay( terrainRay.origin, terrainRay.direction * 1000, Color.yellow );
				RaycastHit terrainHit;
				
				// The mask keeps only terrainLayer's bit, so other colliders in front of the
				// terrain are ignored.
				if( Physics.Raycast( terrainRay, out terrainHit,float.MaxValue, 1 << LayerMask.NameToLayer( terrainLayer ) ) )
				{
					//	get the vertices of the mesh and store it temporaly
					Vector3[] vertices = _terrainMesh.vertices;
					// Mesh.colors returns a copy, so edits take effect only when the array is
					// assigned back below.
					Color[] colors = _terrainMesh.colors;
					
					//	if the mesh vertices and the mesh colors doesn't have the same quantity of information throw an error log.
					if( vertices.Length != colors.Length )
					{
						if(LogManager.AllowsLog())
						{
							Debug.LogError("The selected terrain model does not have color information");
						}
						return;
					}
					
					//	Paint the mesh if the vertex is inside the brush. Note that the vertex is multiplied by the transform
					//	Matrix calculated from the inverse points coords
					Vector3 relativeHitPoint = terrain.transform.InverseTransformPoint( terrainHit.point );
					for( int i = 0; i < vertices.Length; i++ )
					{
						
						//	Paint if the point is inside the brush and the selected surface
						if( _selectedBrush.IsInside( relativeHitPoint, vertices[ i ] ) && !CollidingWithUI())
						{
							
							// Lerp weight is blendFactor * 0.1: a blend factor of 5 moves each
							// vertex halfway toward the target per frame, so holding the button
							// approaches the color.
							Color newColor = Color.Lerp( colors[ i ], _selectedSurface.textureColor, _selectedBrush.blendFactor * 0.1f );
							colors[ i ] = newColor;
						}
					}
					
					_terrainMesh.colors = colors;
				}
			}
		}
		else
		{
			if(LogManager.AllowsLog())
			{
				Debug.LogWarning("No terrain is selected or there is a problem with the components of the terrain selection (mesh, mesh filter)");
			}
		}
	}
	#endregion
	#region Terrain painting
	/// <summary>
	/// Uses LevelEditor._camera3d and the fixed "Terrain" layer rather than terrainCamera and
	/// terrainLayer. The cue is placed at the hit x and z at height 1.
	/// </summary>
	public void showVisualCue()
	{
		//	Calculate the ray and cast it
		Ray terrainRay = LevelEditor._camera3d.ScreenPointToRay( Input.mousePosition );
		Debug.DrawRay( terrainRay.origin, terrainRay.direction * 1000, Color.magenta );
		RaycastHit terrainHit;
		
		if( Physics.Raycast( terrainRay, out terrainHit, 10000, 1 << LayerMask.NameToLayer( "Terrain" ) ) ){
			if(brushVisualCue!=null){
				Vector3 pos = new Vector3(terrainHit.point.x,1,terrainHit.point.z);
				if( ! CollidingWithUI() )
				{
					brushVisualCue.transform.position = (pos);
				}
				else
				{
					hideCircleVisualCue();	
				}
			}
		}else{
			hideCircleVisualCue();
		}
	}
	
	//this is used to move the ciruclar brush out of the terrain max, since the circle is the brushing visual cue, the only way to prevent it from clicking is to hide it
	public void hideCircleVisualCue()
	{
		// Parks the cue at a fixed far point, which hides it from view.
		brushVisualCue.transform.position = new Vector3(500,500,500);
	}
	
	public void changeVisualCueSize(float XRadius, float YRadius, int segments)
	{
		circle.xradius = XRadius;
		circle.yradius = YRadius;
		circle.segments = segments;
		// Calling circle.Start again is how the new radii and segment count are applied.
		circle.Start();
	}
	
	/// <summary>
	/// The named setters map rocks, snow, cracked and ice to texture buttons 4, 3, 2 and 1.
	/// </summary>
	public void setRocksTexture()
	{
		_textureButtonsGroup.SelectedCheckBox = textureButton4;
	}
	
	public void setSnowTexture()
	{
		_textureButtonsGroup.SelectedCheckBox = textureButton3;
	}
	
	public void setCrackedTexture()
	{
		_textureButtonsGroup.SelectedCheckBox = textureButton2;
	}
	
	public void setIceTexture()
	{
		_textureButtonsGroup.SelectedCheckBox = textureButton1;
	}
	
	public void ResetTerrain()
	{
		//	Get the info from the mesh
		Color[] colors = _terrainMesh.colors;
		
		//	Reset every vertex color
		for( int i = 0; i < colors.Length; i++ )
		{
			// Every vertex becomes (0, 0, 1, 0): blue channel full, the rest zero.
			colors[ i ] = new Color( 0 , 0, 1,0);			
		}
		
		//	Change the color in the mesh
		_terrainMesh.colors = colors;
		
		_resetOnStart = false;
	}
	
	public void SetBrushesBlendingFactor(float factor)
	{
		// Sets the factor on every brush in the group, not only the selected one.
		foreach( FPLUICheckBox brush in _brushButtonsGroup._checkBoxes )
		{
			Brush tmpBrush = brush.gameObject.GetComponent<Brush>();
			if(tmpBrush != null)
			{
				tmpBrush.blendFactor = factor;
			}
		}
	}
	#endregion
	
	#region Level editor functions
	public Color[] GetTerrainColors()
	{
		if( _terrainMesh )
		{
			return _terrainMesh.colors;
		}
		else
		{
			if(LogManager.AllowsLog())
			{
				Debug.LogWarning("terrain mesh has a null reference");
			}
		}
		
		return null;
	}
	
	public void LoadTerrainColors( Color[] pColors )
	{
		Vector3[] vertices = _terrainMesh.vertices;
		
		// Colors are accepted only when there is exactly one per vertex; otherwise the mesh is
		// left unchanged.
		if( vertices.Length == pColors.Length )
		{
			_terrainMesh.colors = pColors;
		}
		else
		{
			if(LogManager.AllowsLog())
			{
				Debug.LogWarning("The vertices arrays doesn't match with the colors array ");
			}
		}
		
		// The labels are refreshed whether or not the colors were applied.
		SetTerrainsInfo();
	}
	#endregion
	
	bool CollidingWithUI()
	{
		bool isColliding = false;
		Ray terrainRay = LevelEditor._cameraUI.ScreenPointToRay( Input.mousePosition );
		Debug.DrawRay( terrainRay.origin, terrainRay.direction * 1000, Color.white );
		RaycastHit terrainHit;
		
		// Any hit on the "UI" layer within 10000 units from the UI camera counts as pointing at
		// interface.
		if( Physics.Raycast( terrainRay, out terrainHit,10000f, 1 << LayerMask.NameToLayer( "UI" ) ) ) {
			isColliding = true;
		}else{
			isColliding = false;
		}
		return isColliding;
	}
	
	public void SetTerrainsInfo()
	{
		FPLXML _config = new FPLXML(levelEditor.levelEditorResources);
		BELVONIATag tag = _config.Children["properties"].Children["eviroments"];
		
		// Both maps are keyed by terrain type name; a repeated name makes Add throw
		// ArgumentException.
		Dictionary<string,string> indexDict  = new Dictionary<string, string>();
		Dictionary<string,string> textureDict = new Dictionary<string, string>();
		
		// If the current environment is missing, the maps stay empty and the first lookup below
		// throws KeyNotFoundException.
		if(tag.Children.ContainsKey(levelEditor.CurrentEvironment))
		{
			BELVONIATag  evirontag = tag.Children[levelEditor.CurrentEvironment];
			List<BELVONIATag> typelist = evirontag.Children["terrainTypes"].ChildrenList["type"];
			
			foreach(BELVONIATag t in typelist)
			{
				indexDict.Add(t.GetStringAttribute("name"), t.GetStringAttribute("index"));
				textureDict.Add(t.GetStringAttribute("name"), t.GetStringAttribute("displayName"));
			}
		}
		
		// The config type names alpha, blue, green and red map to buttons 4, 3, 2 and 1.
		textureButton4.GetComponent<PaintSurface>().textureLabel = indexDict["alpha"];
		textButton4.Text 										= textureDict["alpha"];
		textureButton4.GetComponent<PaintSurface>().Initialize();

		
		textureButton3.GetComponent<PaintSurface>().textureLabel = indexDict["blue"];
		textButton3.Text 										 = textureDict["blue"];
		textureButton3.GetComponent<PaintSurface>().Initialize();
	
		textureButton2.GetComponent<PaintSurface>().textureLabel = indexDict["green"];
		textButton2.Text 										 = textureDict["green"];
		textureButton2.GetComponent<PaintSurface>().Initialize();

		textureButton1.GetComponent<PaintSurface>().textureLabel = indexDict["red"];
		textButton1.Text 										 = textureDict["red"];
		textureButton1.GetComponent<PaintSurface>().Initialize();
	}
}
