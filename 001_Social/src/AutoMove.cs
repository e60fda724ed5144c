using UnityEngine;

/// <summary>
/// Moves the offset of a material texture over time, wrapping back to zero once it reaches 1.
/// </summary>
public class AutoMove : MonoBehaviour
{
	public float speed;
	
	public string textureToMove = "_MainTex";
	
	private Material _mat;
	
	private float offset;
	
	void Awake()
	{
		// Renderer.material hands this object its own material instance, so the offset doesn't
		// move other objects sharing the material.
		_mat = gameObject.renderer.material;
	}
	
	private void FixedUpdate()
	{        
		offset += speed * Time.fixedDeltaTime;		
		
		// Snaps back to 0 rather than keeping the remainder, which causes a small jump whenever
		// speed per step doesn't divide 1.
		if( offset >= 1 )
			offset = 0;
        
        if(_mat.HasProperty(textureToMove)){
		  // X and y move in opposite directions, giving a diagonal scroll.
		  _mat.SetTextureOffset(textureToMove, new Vector2(offset, -offset));
        }
	}

}
