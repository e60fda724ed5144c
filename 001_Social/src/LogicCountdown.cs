/*
 * Counter advanced by explicit calls. StartCountdown sets the count, each Tick while started
 * decrements it, and CountdownFinished reports true once it is zero or below. It stays true until
 * the counter is cancelled or restarted, and cancelling restores the initial value.
 */
using UnityEngine;

public class LogicCountdown {	
	
	private bool _countdownStarted;
	private int _initialCountDown;
	private int _currentCountDown;
	
	public void StartCountdown(int pTicks){
		_initialCountDown = pTicks;
		_currentCountDown = pTicks;
		_countdownStarted = true;
	}
	
	public void CancelCountdown(){
		_currentCountDown = _initialCountDown;
		_countdownStarted = false;	
	}
	
	public void Tick(){
		if(_countdownStarted){
			_currentCountDown--;
		}
	}
	
	public bool CountdownFinished()
	{
		return _countdownStarted && _currentCountDown <= 0;
	}
	
	private void CountdownDidFinish()
	{
		_countdownStarted = false;		
	}
}
