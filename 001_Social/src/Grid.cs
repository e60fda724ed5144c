using UnityEngine;
using System.Collections.Generic;

public class Grid : MonoBehaviour {
	
	private int _width = 35;
	private int _height = 35;
	private float _cellSize = 1;
	
	//pin para las lineas de la grilla
	public GameObject _linePrefab;
	
	//the terrain this grid is related to
	public TerrainProperties terrain;
	
	//a list of all the lines being displayed
	private List<GameObject> lines = new List<GameObject>();

	
	void Start () {
	}
	
	
	public void DestroyGrid(){
		foreach(GameObject l in lines)
			Destroy(l);
		
		lines.Clear();
	}
	
	/// <summary>
	/// Creates the grid.
	/// </summary>
	public void CreateGrid(){
		
		// Without a terrain nothing happens and any old lines stay.
		if(terrain != null){
			//destroy all the previous lines
			DestroyGrid();
			
			_width = terrain.width;
			_height = terrain.height;
		
		
		//algoritmo para obtener el borde inferior izq del terreno	
		int left = - terrain.width/2;
		// Integer division: a 35 wide terrain gives left = -17, so vertical lines run from x = -17
		// to 17. bottom is +height/2, and horizontal lines step down in z from there.
		int bottom = terrain.height/2;
	
		for(int z = 0; z != _height; z++) {
			//creas un prefad de linea
        	var go = (GameObject)Instantiate(_linePrefab);
			
			//para mantener la jeraquia en la consola
			go.transform.parent = gameObject.transform;
			
        	LineRenderer line = go.GetComponent<LineRenderer>();
        	line.SetVertexCount(2);
        	// All lines are drawn at y = 40, above the terrain.
        	line.SetPosition(0, new Vector3(-_width/2, 40, bottom - z*_cellSize));
        	line.SetPosition(1, new Vector3(_width/2, 40, bottom - z*_cellSize));
			
			//la marcas para luego destruirla
			lines.Add(go);
		}
						
		for(int x = 0; x != _width; x++) {
			//creas un prefad de linea
        	var go = (GameObject)Instantiate(_linePrefab);
			
			//para mantener la jeraquia en la consola
			go.transform.parent = gameObject.transform;
			
        	LineRenderer line = go.GetComponent<LineRenderer>();
        	line.SetVertexCount(2);
        	line.SetPosition(0, new Vector3(left + x*_cellSize, 40, _height/2));
        	line.SetPosition(1, new Vector3(left + x*_cellSize, 40, -_height/2));
			
			//la marcas para luego destruirla
			lines.Add(go);
		}
		
		}
	
	}
}
