using UnityEngine;

/**
 * Representa una funcion lineal en terminos generales con la forma
 * 
 * 		_y = mx + b;
 * 
 * Ya que estamos hablando de una funcion lineal, no interesan puntos con la
 * misma coordenada _x
 */
public class LinearFunction : Function
{
    public LinearFunction( Vector2 pPointOne, Vector2 pPointTwo ) {
		
		// Only warns; construction still goes on.
		if (Vector2.Distance(pPointOne, pPointTwo) < 0.000001f && LogManager.AllowsLog()) {
			Debug.LogWarning("The two points shouldn't be equal in a Linear Function");
		}
		
        firstX = pPointOne.x;
        firstY = pPointOne.y;
        secondX = pPointTwo.x;
        secondY = pPointTwo.y;
    }
	
	public float firstX { get; set; }
	public float firstY { get; set; }
	public float secondX { get; set; }
	public float secondY { get; set; }
	
	public virtual float Evaluate( float pX ) {
		// Slope from the two stored points; e.g. (0,1) and (2,5) give 3 at x = 1. Equal x values
		// divide by zero and give infinity or NaN.
		return (  (firstY - secondY) / (firstX - secondX) ) * (pX - firstX) + firstY;
	}
}
