/*
 * Logs QuarterSineFunction samples from x 5 to about 12 so the curve can be checked in the
 * console.
 */
using UnityEngine;

public class SineFunctionTester : MonoBehaviour
{
    protected QuarterSineFunction _sineFunction;
	
	private void Start() {
        // The curve rises from 2 at x=5 to 10 at x=10, since the period is (10-5)*4=20.
        _sineFunction = new QuarterSineFunction( 2, 10, 5, 10 );
		
		for ( float x = 5.0f; x <= 12.1f; x+= 0.2f ) {
			Test( x );
		}
	}
	
	private void Update() {
	}
	
	protected void Test( float pX ) {
        if ( LogManager.AllowsLog() ) {
           Debug.Log( pX + " ---> " + _sineFunction.Evaluate( pX ) );
        }
	}
}
