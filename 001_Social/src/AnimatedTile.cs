/*
 * Animates a texture sheet of _textureWidth by _textureHeight tiles by moving the material offset
 * of textureToMove. It steps at _fps tiles per second and cycles through tiles _tileFrom to
 * _tileTo.
 */
using UnityEngine;

public class AnimatedTile : MonoBehaviour {
	public int _textureWidth = 1;
	public int _textureHeight = 1;
	public int _tileFrom = 0;
	public int _tileTo = 4;
	public bool _verticalPath = false;
	public int _fps = 10;
	public string textureToMove = "_MainTex";
	
	Vector2 _size;
	int	_lastIndex = -1;
	Renderer _myRenderer;

	void Start() {
		_size = new Vector2(1.0f / _textureWidth, 1.0f / _textureHeight);
		_myRenderer = renderer;
		if (_myRenderer == null) {
			enabled = false;
		}
	}
	
	void Update () {
		int index = (int)(Time.timeSinceLevelLoad * _fps) % (_textureWidth * _textureHeight);

		// Example: a 4x2 sheet, _fps 10, tiles 2 to 5, at 1.3 s: 13 % 8 = 5, then 2 + 5 % 4 = 3.
		index = _tileFrom + (index % (_tileTo + 1 - _tileFrom));
		if (index != _lastIndex) {
			
			int uIndex, vIndex;
			
			if (_verticalPath) {
				uIndex = index / _textureHeight;
				vIndex = index % _textureHeight;
			} else {
				uIndex = index % _textureWidth;
				vIndex = index / _textureWidth;
			}
			
			// V is flipped so that row 0 sits at the top of the texture, at offset 1 minus one
			// tile height.
			Vector2 uvIndex = new Vector2(uIndex * _size.x, 1.0f - _size.y - vIndex * _size.y);			
			
			if (_myRenderer.material.HasProperty(textureToMove)) {
				_myRenderer.material.SetTextureOffset(textureToMove, uvIndex);
			}
			_lastIndex = index;
		}
	}
}
