/*
 * On Awake, also in edit mode, walks this object and all its descendants. For each non-null shared
 * material, it reassigns the shader to the one Shader.Find returns for that shader's own name. All
 * names are read first, then all are reassigned. Because sharedMaterials are changed, every object
 * using those materials is affected.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ApplyShader : MonoBehaviour {
	
	Material[] thisMaterial;
	string[] shaders;

	void Awake()
	{
		ApplyShaderRecursively(gameObject);
	}

	private void ApplyShaderRecursively (GameObject renderedObject) 
	{
		Apply(renderedObject);
		foreach(Transform child in renderedObject.transform) {
			ApplyShaderRecursively(child.gameObject);
		}
	}
	
	private void Apply(GameObject renderedObject) {
		if (renderedObject.renderer != null) {
			thisMaterial = renderedObject.renderer.sharedMaterials;
			if (thisMaterial != null) {
				shaders = new string[thisMaterial.Length];
				for (int i=0; i<thisMaterial.Length; i++) {
					if (thisMaterial[i]!=null){
						shaders[i] = thisMaterial[i].shader.name;
					}
				}
				for (int i=0; i<thisMaterial.Length; i++) {
					if (thisMaterial[i]!=null) {
						thisMaterial[i].shader = Shader.Find(shaders[i]);
					}
				}
			} else if (LogManager.AllowsLog()) {
				Debug.Log("The material is null in the renderer for the game object " + renderedObject.name);
			}
		}
	}	
}
