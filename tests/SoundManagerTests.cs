/*
 * Checks that a SoundManager component takes the saved volumes from LocalDB and plays looping
 * music and one-shot effects on its own AudioSources, named by clip path. It also checks that a
 * music pause takes effect only after a delay counted in frame time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundManagerTests
{
	[Fact]
	public void SoundObjectAppliesSavedVolumesPlaysAndPausesTheMusic()
	{
		// These are set before AddComponent, which the test expects to copy the music volume into
		// the "music" key.
		LocalDB.musicVolume = 0.5f;
		LocalDB.soundVolume = 0.25f;
		GameObject sound = new GameObject("sound");
		sound.AddComponent<SoundManager>();
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("music"));

		SoundManager.PlayMusic(1);
		SoundManager.PlaySound(2, -5f);
		AudioSource music = sound.GetComponents<AudioSource>().Single(s => s.clip.name == "music/1");
		AudioSource effect = sound.GetComponents<AudioSource>().Single(s => s.clip.name == "sound/2");
		Assert.True(music.isPlaying && music.loop && effect.isPlaying && !effect.loop);
		Assert.Equal((0.5f, 0.25f), (music.volume, effect.volume));

		// Volume 0 stops the effect, and a later nonzero volume starts it again.
		SoundManager.SetSoundVolume(0f);
		Assert.False(effect.isPlaying);
		SoundManager.SetSoundVolume(0.75f);
		Assert.True(effect.isPlaying);
		SoundManager.StopSound(2);
		Assert.False(effect.isPlaying);

		SoundManager.pauseMusic(1);
		SoundManager.SetMusicVolume(0.5f);
		Assert.True(music.isPlaying);
		// The music still plays after 0.4 s of frames and has stopped after 0.55 s, so the pause
		// lands between the two.
		for (int i = 0; i < 4; i++)
			Host.RunFrame(0.1f);
		Assert.True(music.isPlaying);
		Host.RunFrame(0.15f);
		Assert.False(music.isPlaying);

		SoundManager.ResumeMusic();
		Assert.True(music.isPlaying);
	}
}
