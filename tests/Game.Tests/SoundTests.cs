/*
 * Tests BELVONIASoundManager channels and mute. The first test plays an explode sound at Highest
 * priority, checks that a second sound is refused while it plays, and checks that the end callback
 * fires only after an engine step frees the channel. The second test checks that a false IsMuted
 * overrides a saved "true".
 */
using UnityEngine;
using Xunit;

// The sound groups of BELVONIASoundManager: which sound gets a busy channel, and when a sound reports its end.
public class SoundTests
{
	[Fact]
	public void ABusyGroupKeepsItsHigherPrioritySoundUntilThatSoundReportsItsEnd()
	{
		GameRun.Fresh();
		BELVONIASoundManager manager = new GameObject("BELVONIASoundManager").AddComponent<BELVONIASoundManager>();
		BELVONIASoundChannel ended = null;
		BELVONIASoundChannel explode = manager.PlaySound("sounds/arcade/sfx/sound_arcade_unicorn_explode", BELVONIASoundManager.DEFAULT_SOUND_GROUP_NAME,
			BELVONIASoundChannel.Priorities.Highest, channel => ended = channel);

		// The default-group channel is held by the Highest-priority sound, so this call gets null.
		Assert.Null(manager.PlaySound("sounds/arcade/sfx/sound_pins_single_hit_1"));
		Assert.Null(ended);

		// One engine step ends the clip and passes the same channel to the callback.
		EngineHost.Step();
		Assert.Same(explode, ended);
		Assert.False(explode.IsPlaying);
		Assert.Same(explode, manager.PlaySound("sounds/arcade/sfx/sound_pins_single_hit_1"));
	}

	[Fact]
	public void AMuteSavedInAnEarlierRunIsClearedWhenSetToFalse()
	{
		GameRun.Fresh();
		PlayerPrefs.SetString("MusicMuted", "true");
		BELVONIASoundManager manager = new GameObject("BELVONIASoundManager").AddComponent<BELVONIASoundManager>();
		manager.IsMuted = false;
		Assert.False(manager.IsMuted);
	}
}
