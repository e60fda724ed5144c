using System;
using UnityEngine;

public class FrictionController
{
	public enum TERRAINS {SNOW, ICE, ROCKS, CRACKED, UNKNOW};
	
	private TERRAINS _currentTerrain;
	private Color _averageColor;
	private bool _frictionValuesHaveBeenSet;
	private const float IS_ROCKY_MARGEN = 0.4f;
	private static FrictionController _frictionController = null;
	
	/// <summary>
	/// These field values are used only until the first GetFriction call, which replaces them with
	/// the pref values or their own defaults, for example green 0.7 becomes 0.1.
	/// </summary>
	protected float RED_FRICTION = 0.1f   ;
	protected float BLUE_FRICTION = 0.3f   ;
	protected float GREEN_FRICTION = 0.7f  ;
	protected float ALPHA_FRICTION = 5.0f  ;
	
	public bool isRotatingAvailable = true;
	public Color _rotateColor = new Color(1.0f, 0.0f, 0.0f, 0.0f);
	public Color _greenColor = new Color(0.0f, 1.0f, 0.0f, 0.0f);
	public Color _blueColor = new Color(0.0f, 0.0f, 1.0f, 0.0f);
	
	/// <summary>
	/// The same 1.0 distance limit is used for every colour match, not only for rotation.
	/// </summary>
	private float _rotateErrorMargin = 1.0f;
	
	public Color _alphaColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
	
	public TERRAINS CurrentTerrain
	{
		get {return _currentTerrain; }
		set {_currentTerrain = value; }
	}
	
	///<summary>Almacena la fricción de color verde en iceCube.</summary>
	public float GreenFriction
	{
		get {return GREEN_FRICTION;}
		set {GREEN_FRICTION = value;}
	}
	
	///<summary>Almacena la fricción de color azul en iceCube.</summary>
	public float BlueFriction
	{
		get {return BLUE_FRICTION;}
		set {BLUE_FRICTION = value;}
	}
	
	///<summary>Almacena la fricción de color rojo en iceCube.</summary>
	public float RedFriction
	{
		get {return RED_FRICTION;}
		set {RED_FRICTION = value;}
	}
	
	///<summary>Almacena la fricción por valor Alpha en iceCube.</summary>
	public float AlphaFriction
	{
		get {return ALPHA_FRICTION;}
		set {ALPHA_FRICTION = value;}
	}
	
	/// <summary>
	/// Gets the instance of the friction controller
	/// </summary>
	public static FrictionController Instance
	{
		get
		{
			if(_frictionController == null)
			{
				_frictionController = new FrictionController();
			}
			
			return _frictionController;
		}
	}
	
	/// <summary>
	/// Returns the total friction value of a single color using each color friction value
	/// </summary>
	/// <returns>Total color friction value.</returns>
	/// <param name="pVertexColors">Array of vertex colors</param>
	public float GetFriction(Color[] pVertexColors)
	{
		// The average is kept in a field because NeedToRotate, OverRockyTerrain and
		// DefineTerrainOver read the value from the last call.
		_averageColor.a = 0.0f;
		_averageColor.b = 0.0f;
		_averageColor.g = 0.0f;
		_averageColor.r = 0.0f;
		
		//Reads the vertex colors and sums them together to get and average color.
		//Is not the right hard clean way of getting the average of the 3 color components
		//but in this particular case given the data structure is more than enough
		foreach(Color color in pVertexColors)
		{
			_averageColor.a += color.a;
			_averageColor.b += color.b;
			_averageColor.g += color.g;
			_averageColor.r += color.r;
		}
				   
		//Divides the sum of colors by the total number of vertext colors           
		_averageColor.a = _averageColor.a/pVertexColors.Length;
		_averageColor.b = _averageColor.b/pVertexColors.Length;
		_averageColor.g = _averageColor.g/pVertexColors.Length;
		_averageColor.r = _averageColor.r/pVertexColors.Length;
		
		if( !_frictionValuesHaveBeenSet )
			SetFrictionValues();
		
		//Finally multiply each of the color components with their friction value
		float redFriction = 	_averageColor.r * RED_FRICTION;
		float blueFriction = 	_averageColor.b * BLUE_FRICTION;
		float greenFriction = 	_averageColor.g * GREEN_FRICTION;
		float alphaFriction = 	_averageColor.a * ALPHA_FRICTION;
		
		//And return a total sum of all these components
		return redFriction + blueFriction + greenFriction + alphaFriction;
	}
	
	/// <summary>
	/// Check is the color is rocky
	/// </summary>
	/// <returns>TRue if is rock, false otherwise</returns>
	/// <param name="pColor">Color to check</param>
	public static bool IsRockTerrain(Color pColor)
	{
		// Example: an alpha of 0.7 gives 0.3, which is below 0.4, so it counts as rock.
		if (1.0f - pColor.a < IS_ROCKY_MARGEN)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Finds out if the average color is close to the rotate color,
	/// current TERRAINS value set will reflect the terrain
	/// found over the color value.
	/// </summary>
	public bool NeedToRotate()
	{
		DefineTerrainOver();
			
		// Compares all four RGBA channels; the distance limit of 1.0 is loose enough that several
		// reference colours can match at once.
		Color difColor = _averageColor - _rotateColor;
		
		if (difColor.magnitude < _rotateErrorMargin)
		{
			return true;
		}
		
		return false;
	}
	
	public bool OverRockyTerrain()
	{
		Color difColor = _averageColor - _alphaColor;
		
		if (difColor.magnitude < _rotateErrorMargin)
		{
			return true;
		}
		
		return false;
	}
	
	public void DefineTerrainOver()
	{
		Color alphaDifference = _averageColor - _alphaColor;
		Color blueDifference = _averageColor - _blueColor;
		Color greenDifference = _averageColor - _greenColor;
		Color rotateDifference = _averageColor - _rotateColor;
		
		// The order sets priority: rock, then snow, then cracked, then ice. When nothing matches,
		// the previous terrain is kept.
		if (alphaDifference.magnitude < _rotateErrorMargin)
		{
			_currentTerrain = TERRAINS.ROCKS;
		}
		else if(blueDifference.magnitude < _rotateErrorMargin)
		{
			_currentTerrain = TERRAINS.SNOW;
		}
		else if(greenDifference.magnitude < _rotateErrorMargin)
		{
			_currentTerrain = TERRAINS.CRACKED;
		}
		else if(rotateDifference.magnitude < _rotateErrorMargin)
		{
			_currentTerrain = TERRAINS.ICE;
		}
	}
	
	private void SetFrictionValues()
	{
		// The pref keys allow friction to be tuned at runtime; values are read only once for the
		// singleton's lifetime.
		RED_FRICTION =   PlayerPrefs.GetFloat( DebugPanel.PREF_KEY.RED_FRICTION_KEY.ToString(), Definitions.RED_FRICTION_DEFAULT_VALUE);
		BLUE_FRICTION =  PlayerPrefs.GetFloat( DebugPanel.PREF_KEY.BLUE_FRICTION_KEY.ToString(), Definitions.BLUE_FRICTION_DEFAULT_VALUE);
		GREEN_FRICTION = PlayerPrefs.GetFloat( DebugPanel.PREF_KEY.GREEN_FRICTION_KEY.ToString(), Definitions.GREEN_FRICTION_DEFAULT_VALUE);
		ALPHA_FRICTION = PlayerPrefs.GetFloat( DebugPanel.PREF_KEY.ALPHA_FRICTION_KEY.ToString(), Definitions.ALPHA_FRICTION_DEFAULT_VALUE);
		
		_frictionValuesHaveBeenSet = true;
	}
}
