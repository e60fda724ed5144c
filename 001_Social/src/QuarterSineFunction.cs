using UnityEngine;

/**
 * Usa una función seno en un espacio acotado, comenzando a la izquierda y
 * terminando en el primer máximo. Dado que no se como sumar funciones sinusoidales
 * diferentes con desplazamientos de fase calculados en tiempo real
 * es que el código está así, ya que no encontré las ecuaciones para una función
 * sin la forma A*y + B
 * 
 * Se usa así:
 * 
 * QuarterSineFunction lSineFunc = new QuarterSineFunction(4, 10, -2, 2);
 * 
 * Inicia en 4 cuando x = -2, y asciendo hasta llegar a 10 cuando x = 2.
 */
public class QuarterSineFunction : Function
{
    protected SineFunction _sineFunction;
    protected float _minimumX;

    public QuarterSineFunction( float pInitialY, float pMaximumY, float pMinimumX, float pMaximumX ) {

        if ( pMinimumX > pMaximumX && LogManager.AllowsLog() ) {
            Debug.LogError("minimumX should be <= than maximumX");
        }

        if ( pInitialY > pMaximumY && LogManager.AllowsLog() ) {
            Debug.LogError("minimum amplitude should be <= than maximum amplitude");
        }

        _minimumX = pMinimumX;
        // A period of four times the x range makes that range a quarter wave, so the peak falls at
        // pMaximumX. For (4, 10, -2, 2) the amplitude is 6 and the period 16; at x = 2,
        // sin(2π·4/16) = 1, giving 10.
        _sineFunction = new SineFunction(pInitialY, pMaximumY - pInitialY, 0, (pMaximumX - pMinimumX)*4 );
    }

    public float Evaluate( float pX ) {
        // Not clamped: past pMaximumX the value falls again, and before pMinimumX it drops below
        // pInitialY.
        return _sineFunction.Evaluate( pX - _minimumX );
    }
}
