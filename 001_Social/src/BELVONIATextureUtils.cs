using UnityEngine;

public class BELVONIATextureUtils {
	/// <summary>
	/// A new texture of the same size and pixels, named after the original.
	/// </summary>
	public static Texture2D CloneTexture(Texture2D pTexture) {
		Texture2D clone = new Texture2D(pTexture.width, pTexture.height);
		for(int y = 0; y < pTexture.height; y++) {
			for(int x = 0; x < pTexture.width; x++) {
				clone.SetPixel(x, y, pTexture.GetPixel(x, y));
			}
		}
		clone.Apply(false, false);
		clone.name = pTexture.name;
		return clone;
	}

	/// <summary>
	/// The size in memory as uncompressed 32-bit pixels.
	/// </summary>
	public static float GetTextureMegabytes(Texture pTexture) {
		return pTexture.width * pTexture.height * 4 / (1024f * 1024f);
	}
}
