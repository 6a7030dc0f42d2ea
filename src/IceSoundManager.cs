using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named channels of sounds ("music", "sound"). Each channel has an off switch and one AudioSource
/// per sound id on this object; a clip is loaded from Resources as channel/id.
/// </summary>
public class IceSoundManager : MonoBehaviour
{
	private readonly Dictionary<string, Dictionary<int, AudioSource>> channels = new Dictionary<string, Dictionary<int, AudioSource>>();
	private readonly HashSet<string> channelsOff = new HashSet<string>();

	private Dictionary<int, AudioSource> GetChannel(string channel)
	{
		Dictionary<int, AudioSource> sources;
		if (!channels.TryGetValue(channel, out sources))
		{
			sources = new Dictionary<int, AudioSource>();
			channels[channel] = sources;
		}
		return sources;
	}

	/// <summary>
	/// A channel that is off plays nothing.
	/// </summary>
	public void Play(string channel, int id, bool loop, float volume, float pitch, AudioRolloffMode rolloff, float delay)
	{
		if (channelsOff.Contains(channel))
			return;
		Dictionary<int, AudioSource> sources = GetChannel(channel);
		AudioSource source;
		if (!sources.TryGetValue(id, out source))
		{
			source = gameObject.AddComponent<AudioSource>();
			sources[id] = source;
		}
		source.clip = Resources.Load<AudioClip>(channel + "/" + id);
		source.loop = loop;
		source.volume = volume;
		source.pitch = pitch;
		source.rolloffMode = rolloff;
		source.PlayDelayed(delay);
	}

	public void Stop(string channel, int id)
	{
		AudioSource source;
		if (GetChannel(channel).TryGetValue(id, out source))
			source.Stop();
	}

	public void Pause(string channel, int id)
	{
		AudioSource source;
		if (GetChannel(channel).TryGetValue(id, out source))
			source.Pause();
	}

	public void PauseAll(string channel)
	{
		foreach (AudioSource source in GetChannel(channel).Values)
			source.Pause();
	}

	/// <summary>
	/// Sets the volume and resumes the sources that were paused.
	/// </summary>
	public void ResumeAll(string channel, float volume)
	{
		foreach (AudioSource source in GetChannel(channel).Values)
		{
			source.volume = volume;
			source.UnPause();
		}
	}

	public void SetChannelVolume(string channel, float volume)
	{
		foreach (AudioSource source in GetChannel(channel).Values)
			source.volume = volume;
	}

	/// <summary>
	/// Switching a channel off stops what it plays.
	/// </summary>
	public void SetChannelSoundOff(string channel, bool off)
	{
		if (off)
		{
			channelsOff.Add(channel);
			foreach (AudioSource source in GetChannel(channel).Values)
				source.Stop();
		}
		else
		{
			channelsOff.Remove(channel);
		}
	}
}
