using UnityEngine;

/**
 * Representa un función exponencial generica dada la forma
 * 	y = baseFactor * math.pow( base, x * exponentFactor) + yOffset
 * 
 * Por ejemplo:
 * 	
 * ExponentialFunction func = new ExponentialFunction(2.0f, 3.0f, 1.0f, 2.0f);
 * result = func.Evaluate(2.0f); // result == 66
 */
public class ExponentialFunction : Function
{
    protected float _base;
    protected float _exponentFactor;
    protected float _baseFactor;
    protected float _yOffset;
    
    /// <summary>
    /// Argument order is base, exponent factor, base factor, offset: (2, 3, 1, 2) gives 1 * 2^(2*3)
    /// + 2 = 66 at x = 2.
    /// </summary>
    public ExponentialFunction( float pBase, float pExponentFactor, 
                                float pBaseFactor, float pYOffset ) {
        
        _base = pBase;
        _exponentFactor = pExponentFactor;
        _baseFactor = pBaseFactor;
        _yOffset = pYOffset;
    }
    
    public float Evaluate( float pX ) {
        // A negative base with a non-integer exponent yields NaN.
        return _baseFactor * Mathf.Pow( _base, pX * _exponentFactor ) + _yOffset;
    }
}
