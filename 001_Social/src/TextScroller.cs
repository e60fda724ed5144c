/*
 * Animates a displayed integer toward a target value over about one second, writing the truncated
 * value to a BELVONIAText each frame.
 */
using UnityEngine;

public class TextScroller : MonoBehaviour
{
	public float _targetValue;
	private float _currentValue;
	private BELVONIAText _text;
	private bool isGreater;
	private float time = 1.0f; 
	private float _velocity = 50;
	
	// Use this for initialization
	void Start ()
	{
		_text = gameObject.GetComponent<BELVONIAText>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(_targetValue != _currentValue)
		{
			_currentValue += _velocity * Time.deltaTime;
			//check if it's decreasing
			if(_velocity < 0)
			{
				// Clamping on the side matching the direction stops overshoot, so the value lands
				// exactly on the target.
				if(_targetValue > _currentValue){
					_currentValue = _targetValue;
				}
			}
			else
			{
				if(_targetValue < _currentValue){
					_currentValue = _targetValue;
				}
			}
		}
		
		if(_text)
			_text.Text = ((int)_currentValue).ToString();
	}
	
	public void SetValueImmediately(float pValue)
	{
		// Setting both values leaves Update nothing to animate.
		_currentValue = _targetValue  = pValue;
		if(_text)
			_text.Text = ((int)_currentValue).ToString();
	}
	
	public void SetValue(float pValue){
		_targetValue = pValue;
		
		// Velocity covers the remaining gap in time seconds: from 10 to 60 with time 1 gives 50
		// per second.
		_velocity = (_targetValue - _currentValue) / time;
	}
	
	public void AddValue(float pValue)
	{
			_targetValue += pValue;
			
			_velocity = (_targetValue - _currentValue) / time;
	}
	
	private bool IsFloatEqual(float pValueA, float pValueB, float pPrecision){
	
		int int_a = (int)(pValueA * (1 / pPrecision));
		int int_b = (int)(pValueB * (1 / pPrecision));
		
		if(int_a == int_b)
			return true;
		
		return false;
	}
}
