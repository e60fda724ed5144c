using UnityEngine;
using System;

/**
 * Implementación del FPLAnimatedCountdown para usar con " Variable FPS Mode"
 */
public class VariableAnimatedCountdown : MonoBehaviour
{
	public delegate void OnCountdownFinished( VariableAnimatedCountdown pSender );	// Notifica al sender que el countdown llegó a 0
	
	private const string COUNTDOWN_ACTIVE_LABEL = "active";	// Nombres de las animaciones usadas
	private const string COUNTDOWN_IDLE_LABEL = "idle";		// por esta clase
	private const string COUNTDOWN_END_FRAME_LABEL = "end_frame";
	
	private OnCountdownFinished _countdownFinishedCallback = null;	// El delegado asignado en StartCountdown

    
    [SerializeField]
    private BELVONIAAnimatedSprite _baseAnimation = null;
    
    [SerializeField]
    private BELVONIAText _currentTimeText = null;
	
	private int _initialCountdown = 0;	// Tiempo inicial del countdown
	private int _currentCountDown = 0;	// Tiempo actual en el countdown
	
	
	private bool _shouldDecreaseCounter = false;	// Indica que debe descontar un segundo al countdown
	private bool _countdownActive = false;
	
	/// <summary>
	/// The decrement runs on the fixed step after the one that saw the end-frame label, because the
	/// flag set below is only read at the top of the next call.
	/// </summary>
	void FixedUpdate() {
		if ( _shouldDecreaseCounter ) {
			int nextCounter = _currentCountDown-1;
			
			// The counter never shows 0: starting at 3 it shows 3, 2, 1, and the step that would
			// reach 0 finishes instead.
			if ( nextCounter > 0 )
			{
				_currentCountDown = nextCounter;
				
				SetCountDownText( _currentCountDown.ToString() );
			}
			else
			{
				CountdownFinished();
			}
			
			_shouldDecreaseCounter = false;
		}
		
		if ( _countdownActive )
		{
			if ( _baseAnimation.GetCurrentLabel().Equals( COUNTDOWN_END_FRAME_LABEL ) )
			{
				_shouldDecreaseCounter = true;
			}
		}
	}
	
	// Inicia la animacion del countdown para el tiempo especificado
	public void StartCountdown( int timeInSeconds, OnCountdownFinished callback = null ) {
		_countdownFinishedCallback = callback;
		
		_initialCountdown = timeInSeconds;
		
		if ( _baseAnimation ) {
			//Inicializa la animacion con el timepo inicial especificado
			_currentCountDown = _initialCountdown;
			
			SetCountDownText( _currentCountDown.ToString() );
        	_baseAnimation.GotoAndPlay( COUNTDOWN_ACTIVE_LABEL );
			_countdownActive = true;
		}
		
		if ( _currentTimeText ) {
    		_currentTimeText.Text = _currentCountDown.ToString();
		}
	}
	
	public void CancelCountdown()
	{
		// Dropping the callback means a cancelled countdown never notifies its sender.
		_countdownFinishedCallback = null;
		_countdownActive = false;
	    
	    SetCountDownText( string.Empty );
	}
	
	/// <summary>
	/// The current count is kept, so ContinueCountdown resumes from the same number.
	/// </summary>
	public void PauseCountdown()
	{
		_baseAnimation.GotoAndStop( COUNTDOWN_IDLE_LABEL );
		_countdownActive = false;
	}
	
	public void ContinueCountdown()
	{
        _baseAnimation.GotoAndPlay( COUNTDOWN_ACTIVE_LABEL );
        
        SetCountDownText( _currentCountDown.ToString() );
		_countdownActive = true;
	}
	
	private void CountdownFinished()
	{
		// State is reset before the callback runs, so a callback that calls StartCountdown is not
		// undone by these lines.
		_countdownActive = false;
		_baseAnimation.GotoAndStop( COUNTDOWN_IDLE_LABEL );
        
        SetCountDownText( string.Empty );
		
		if ( _countdownFinishedCallback != null )
		{
			_countdownFinishedCallback(this);
		}
	}
	
	private void SetCountDownText( string pText )
	{
		if ( _currentTimeText )
		{
    		_currentTimeText.Text = pText;
		}
	}
}
