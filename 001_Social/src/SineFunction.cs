using UnityEngine;

/**
 * Función sinusoidal de la forma:
 * 
 * _yDisplacement + _amplitude * sin( _xDisplacement + (2.0f*pi/_period) * pX )
 * 
 * donde _xDisplacement es el desplazamiento de fase en radianes, y _period está en segundos
 */
public class SineFunction : Function
{
    protected float _yDisplacement;
    protected float _amplitude;
    protected float _xDisplacement;
    protected float _period;
    
    public SineFunction( float pYDisplacement, float pAmplitude, float pXDisplacement, float pPeriod ) {
        // Only logs; a zero period makes Evaluate divide by zero.
        if ( pPeriod == 0.0f && LogManager.AllowsLog() ) {
            Debug.LogError("Period cannot be 0f");
        }
        
        _yDisplacement = pYDisplacement;
        _amplitude = pAmplitude;
        _xDisplacement = pXDisplacement;
        _period = pPeriod;
    }
    
    public float Evaluate( float pX ) {
        // E.g. period 4 and no phase: x = 1 gives yDisplacement + amplitude, the peak.
        return _yDisplacement + _amplitude * Mathf.Sin( _xDisplacement + pX * 2.0f * Mathf.PI / _period );
    }
}
