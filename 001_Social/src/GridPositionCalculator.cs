/*
 * Snaps a ray hit point to X and Z placement coordinates with Y set to 0, and handles each axis
 * the same way. Both snaps start from Round. Props then take the nearer half-unit neighbour and
 * shift down one, while pins take a quarter step at or below the rounded value.
 */
using UnityEngine;

public class GridPositionCalculator {
	
	public GridPositionCalculator(){}
	
	public static Vector3 GetPropSnapPosition(Vector3 rayPosition){

			float roundX = Round (rayPosition.x);	
			float largerX = roundX+0.5f; // clicked x on right half
			float smallerX = roundX-0.5f; // clicked x on left half
			float finalX = 0;

			// Ties go to largerX: x = 2.3 rounds to 3, 1.2 ≥ -0.2 picks 3.5, and the offset below
			// turns it into 2.5.
			if(largerX - rayPosition.x >= rayPosition.x - smallerX){
				finalX = largerX;
			}
			else
			{
				finalX = smallerX;
			}

			float roundZ = Round (rayPosition.z);	
			float largerZ = roundZ+0.5f; // clicked z on upper half
			float smallerZ = roundZ-0.5f; // clicked z on lower half
			float finalZ = 0;

			if(largerZ - rayPosition.z >= rayPosition.z - smallerZ){
				finalZ = largerZ;
			}
			else
			{
				finalZ = smallerZ;
			}

			//not sure why but need an extra 1 offset on both axis
			finalX -= 1f;
			finalZ -= 1f;

			Vector3 target = new Vector3(finalX,0,finalZ);	
			return target;
	}
	
	public static Vector3 GetPinSnapPosition(Vector3 rayPosition){

			float roundX = Round (rayPosition.x);	
			float basicX = roundX;
			float finalX = 0;

			// x = 2.3 rounds to 3 and lands in (2.125, 2.375], which gives 2.25; x = 2.1 fits no
			// band, so the else gives 2.
			if(rayPosition.x>(basicX-0.125f)&&rayPosition.x<(basicX+0.125f)){
				finalX = basicX;
			}
			else if (rayPosition.x>(basicX-0.875f)&&rayPosition.x<=(basicX-0.625f)){
				finalX = basicX - 0.75f;
			}
			else if (rayPosition.x>(basicX-0.625f)&&rayPosition.x<=(basicX-0.375f)){
				finalX = basicX - 0.5f;
			}
			else if (rayPosition.x>(basicX-0.375f)&&rayPosition.x<=(basicX-0.125f)){
				finalX = basicX - 0.25f;
			}
			else{
				finalX = basicX-1;
			}


			float roundZ = Round (rayPosition.z);	
			float basicZ = roundZ;
			float finalZ = 0;

			if(rayPosition.z>(basicZ-0.125f)&&rayPosition.z<(basicZ+0.125f)){
				finalZ = basicZ;
			}
			else if (rayPosition.z>(basicZ-0.875f)&&rayPosition.z<=(basicZ-0.625f)){
				finalZ = basicZ - 0.75f;
			}
			else if (rayPosition.z>(basicZ-0.625f)&&rayPosition.z<=(basicZ-0.375f)){
				finalZ = basicZ - 0.5f;
			}
			else if (rayPosition.z>(basicZ-0.375f)&&rayPosition.z<=(basicZ-0.125f)){
				finalZ = basicZ - 0.25f;
			}
			else{
				finalZ = basicZ-1;
			}

			

			Vector3 target = new Vector3(finalX,0,finalZ);	
			return target;
	}
	
	public static float Round(float val){

		// This mostly yields the ceiling: 2.3 gives 0.7 > 0.3, so the result is 3. At an exact
		// half, the even result of Mathf.Round can win: 2.5 gives 0.5 > 0.5, which is false, so
		// the result is 2.
		if(Mathf.Ceil(val)-val>(val-Mathf.Round(val))){
			return Mathf.Ceil(val);
		}
		return Mathf.Round(val);
	}		
}
