/*
 * Darkens this object's material toward black as the object moves along z past the lane's start
 * reference, reaching full black at the end reference.
 */
using UnityEngine;

public class OpaqueScript : MonoBehaviour {

    protected EndLaneReferences _endLaneReferences;
    protected Material _material;
    protected Color _initialColor;

    void Start ()
    {
        
        GameObject obj = GameObject.FindGameObjectWithTag("EndLaneReferences");
        if (obj)
        {
            _endLaneReferences = obj.GetComponent<EndLaneReferences>();
        }
        
        // Reading renderer.material gives this renderer its own material instance, so the fade
        // does not change other objects that share the material.
        _material = gameObject.renderer.material;
        if (_material.HasProperty("_Color"))
        {
            _initialColor = _material.color;
        }
	}
	
	void FixedUpdate () 
    {
        if (_endLaneReferences && _endLaneReferences.startReference && _endLaneReferences.endReference)
        {
            if (_material)
            {
                if (transform.position.z > _endLaneReferences.startReference.position.z)
                {
                    // This is the fraction of the way from start to end along z: with start at 0
                    // and end at 10, z = 4 gives 0.4. Color.Lerp clamps the fraction, so beyond
                    // the end the color stays black.
                    float value = ((transform.position.z - _endLaneReferences.startReference.position.z) / (_endLaneReferences.endReference.position.z - _endLaneReferences.startReference.position.z));

                    _material.color = Color.Lerp(_initialColor, Color.black, value);
                }
            }
        }
	}
}
