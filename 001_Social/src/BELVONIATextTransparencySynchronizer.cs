/*
 * Copies a sprite's alpha onto a BELVONIAText's color when the object becomes visible and on every
 * FixedUpdate, so the text fades along with the sprite. If no text is assigned, it uses the
 * BELVONIAText on the same GameObject.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BELVONIATextTransparencySynchronizer : MonoBehaviour
{
	[SerializeField]
	private BELVONIAText _text;
	public BELVONIASprite sprite;

	#region AWAKE FUNCTION
	
	private void Awake()
    {
		if(_text == null) _text = GetComponent<BELVONIAText>();
	}
	
	#endregion

	#region EVENT FUNCTIONS

	private void OnBecameVisible()
    {
		UpdateTextColor();
	}

	private void FixedUpdate()
    {
		UpdateTextColor();
	}

	#endregion

	#region PRIVATE FUNCTIONS

	private void UpdateTextColor()
    {
        if (sprite)
        {
            // Assigning Color rebuilds the mesh colors, so the assignment is skipped when the
            // alphas already match.
            if (sprite.Color.a != _text.Color.a)
            {
                Color col = _text.Color;
                col.a = sprite.Color.a;
                _text.Color = col;
            }
        }
	}

	#endregion
}
