using UnityEngine;

/// <summary>
/// A question of a curriculum, read from its XML tag. Asking is complete at once unless a
/// subclass waits for something, as FPLVOQuestion waits for its voice-over.
/// </summary>
public class FPLQuestion
{
	protected BELVONIATag _tag;
	protected FPLCurriculum _curriculum;

	public FPLQuestion(BELVONIATag pTag, FPLCurriculum pCurriculum)
	{
		_tag = pTag;
		_curriculum = pCurriculum;
	}

	public virtual bool IsAskComplete()
	{
		return true;
	}
}
