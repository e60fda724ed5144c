using UnityEngine;

/**
 * Representa una funcion lineal en un intervalo con la forma:
 * 
 *  _y = mx + b;
 * 
 * Y fuera del intervalo la funcion simpleme retorna el valor de _ymin o _ymax
 */

public class MinMaxLinearFunction : LinearFunction
{
	public MinMaxLinearFunction(Vector2 pPointOne, Vector2 pPointTwo) : base(pPointOne, pPointTwo)
	{
        // Only logs; the clamping below assumes firstX < secondX.
        if ( pPointOne.x >= pPointTwo.x && LogManager.AllowsLog() ) {
            Debug.LogError("X coordinate of Point 1 should be <= than X coordinate of Point two");
        }
	}
	
	// Evalua la funcion en un punto, retornando la correspondiente imagen, si pX esta por fuera del
	// intervalo definido por _xmin y _xmax, se retorna el correspondiente _ymin o _ymax
	public override float Evaluate( float pX ) {
		
		// E.g. with points (0,0) and (10,100), x = -5 gives 0, x = 15 gives 100 and x = 5 gives
		// 50.
		if ( pX <= firstX ) {
			return firstY;
		} else if ( pX >= secondX ) { 
			return secondY;
		}
		
		return base.Evaluate(pX);
	}
}
