// Stand-in for Unity's audio and resources (UnityEngine): there is no sound device and there are
// no assets here, so a source keeps its state and a loaded clip is a blank placeholder.
using System;

namespace UnityEngine
{
	public enum AudioRolloffMode
	{
		Logarithmic,
		Linear,
		Custom
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		private bool paused;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public AudioRolloffMode rolloffMode { get; set; }
		public bool isPlaying { get; private set; }

		/// <summary>
		/// A source counts as playing from the call on, its delay included.
		/// </summary>
		public void PlayDelayed(float delay)
		{
			isPlaying = clip != null;
			paused = false;
		}

		public void Stop()
		{
			isPlaying = paused = false;
		}

		public void Pause()
		{
			paused = paused || isPlaying;
			isPlaying = false;
		}

		public void UnPause()
		{
			isPlaying = isPlaying || paused;
			paused = false;
		}
	}

	public static class Resources
	{
		/// <summary>
		/// A blank placeholder named after the path.
		/// </summary>
		public static T Load<T>(string path) where T : Object, new()
		{
			T asset = new T();
			asset.name = path;
			return asset;
		}
	}

	public static class Mathf
	{
		/// <summary>
		/// Unity's rule: equal to within a millionth of the larger value, or within 8 float epsilons.
		/// </summary>
		public static bool Approximately(float a, float b)
		{
			return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8f);
		}
	}
}
