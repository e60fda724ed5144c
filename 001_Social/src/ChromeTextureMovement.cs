using UnityEngine;

/// <summary>
/// Moves offset of UVs with pause option. 
/// Moves from initOffset towards endOffset and restarts after a random wait once limitOffset is reached.
/// </summary>
public class ChromeTextureMovement : MonoBehaviour
{
	public Vector2 initOffset;
	public Vector2 endOffset;
	
	public float velocity;
	
	public float maxWaitTime;
	public float minWaitTime;	
	public float limitOffset;
	
	public string textureToMove = "_MainTex";

	private float _currentTime;
	
	// Use this for initialization
	void Start ()
	{
		_currentOffset = initOffset;
		// First sweep starts after a random delay between minWaitTime and maxWaitTime seconds.
		_currentTime = Time.time + Random.Range(minWaitTime, maxWaitTime);
		_mat = gameObject.renderer.material;
	}
	
	// Update is called once per physic time
	void FixedUpdate ()
	{
		if(_currentTime < Time.time)
		{		
			// Lerp by a fraction each step eases toward endOffset and slows near it, so
			// limitOffset must sit short of endOffset.x or the sweep may never end.
			_currentOffset = Vector2.Lerp(_currentOffset, endOffset, Time.deltaTime * velocity);

			if(_mat.HasProperty(textureToMove))
			{

				_mat.SetTextureOffset(textureToMove, _currentOffset); 
	
				// Only the x axis is checked; the restart fires once x is within 0.01 of
				// limitOffset or past it.
				if(limitOffset - _currentOffset.x  < 0.01f)
				{
					_currentOffset = initOffset;
					
					_currentTime = Time.time + Random.Range(minWaitTime, maxWaitTime);
				}
			}
		}
	}
	
	private Material _mat;
	private Vector2 _currentOffset;
		
}
