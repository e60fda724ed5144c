using UnityEngine;

public class RandomScaling : MonoBehaviour {
	
	public float maxScale;
	public float minScale;
	
	public float speed;
	
	private Vector3 _targetScale;
	private bool _startScaling;	
	// Use this for initialization
	void Start ()
	{		
		StartScaling();		
	}
	
	void FixedUpdate ()
	{			
		if(_startScaling)	
		{				
			// Eases toward the target. Once within 1% of it, a new random target is picked, so the
			// pulsing never settles.
			transform.localScale = Vector3.Lerp(transform.localScale, _targetScale, Time.fixedDeltaTime * speed);
			if(PolarBowlerUtils.EqualVectors(transform.localScale, _targetScale, 0.01f))
			{	
				StartScaling();
			}
		}	
		
		// Checked every physics step. The object is shown and its children are active only while x scale is
		// at least 0.4.
		if(transform.localScale.x < 0.4f)
			SetShown(false);
		else
			SetShown(true);
	}
	
	private void SetShown(bool shown)
	{
		foreach(Transform child in transform)
			child.gameObject.SetActiveRecursively(shown);
		Renderer rend = GetComponent<Renderer>();
		if(rend != null)
			rend.enabled = shown;
		Collider col = GetComponent<Collider>();
		if(col != null)
			col.enabled = shown;
	}
	
	public void StartScaling()
	{
		_startScaling = true;
		float randomScale = Random.Range(minScale, maxScale);
		_targetScale =  new Vector3(randomScale, randomScale, randomScale);
	}
}
