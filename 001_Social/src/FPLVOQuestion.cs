/*
 * Makes asking a question wait for a voice-over: PlayVOScript starts the script and keeps its
 * channel, and IsAskComplete returns false until that channel stops playing.
 */
using UnityEngine;

public class FPLVOQuestion : FPLQuestion
{
	BELVONIASoundChannel	_waitingForSoundAsset;		//Stores the sound asset if the VOQuestion is waiting,
	
	public FPLVOQuestion(BELVONIATag tag, FPLCurriculum curricullum) : base (tag, curricullum)
	{
		
	}
	
		
	protected void PlayVOScript(string voScript)
	{
		_waitingForSoundAsset = BELVONIASoundManager.Instance.PlaySoundScript(voScript);
	}
	
	public override bool IsAskComplete()
	{
		if(_waitingForSoundAsset != null)
		{
			if(!_waitingForSoundAsset.IsPlaying)
			{
				// Dropping the finished channel makes later calls return true at once without
				// checking playback again.
				_waitingForSoundAsset = null;
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			return true;
		}
	}
}
