/*
 * Start gives this object's sprite a copy of its texture with its own material at queueNumber,
 * leaving other sprites on the same atlas unchanged.
 */
using UnityEngine;

public class BELVONIASpriteRenderQueue : MonoBehaviour {
	public int queueNumber;

	void Start () {
		BELVONIASprite sprite = GetComponent<BELVONIASprite>();
		BELVONIATexture newTexture = sprite.Texture.Clone(false);
		Material newMaterial = new Material(newTexture.material);
		newMaterial.renderQueue = queueNumber;
		newTexture.material = newMaterial;
		sprite.Texture = newTexture;
	}
}
