/*
 * Exposes static music and sound controls over an IceSoundManager on the same GameObject, with the
 * volumes saved through LocalDB. Awake stores the component, unmutes both channels, applies the
 * volumes held in LocalDB and disables this behaviour. Until Awake has run, every static method
 * does nothing because manager is null. Setting a volume also saves it, and a volume of zero
 * pauses that channel while a positive one resumes it. The paused flag links pauseMusic to
 * ResumeMusic, so a delayed pause is skipped once the music resumes.
 */
using UnityEngine;

[RequireComponent(typeof(IceSoundManager))]
public class SoundManager : MonoBehaviour {

	private static IceSoundManager manager;
	private static bool paused = false; //是否应该暂停，当应用被退到后台之后，使用暂停播放音乐，否则会导致恢复到前台后不能播放音乐
	private static bool hasInit = false;
    private static bool firstPause = true;

	public void Awake() {
		manager = GetComponent<IceSoundManager>();
		manager.SetChannelSoundOff("music", false);
		manager.SetChannelSoundOff("sound", false);
		hasInit = true;
        // LocalDB.Init should run first; otherwise the field defaults of 1 are applied and written
        // back through the setters.
        SetMusicVolume(LocalDB.musicVolume);
        SetSoundVolume(LocalDB.soundVolume);

		// Disabled because the component needs no per-frame callbacks; the static methods still
		// work.
		enabled = false;
	}

	public static void SetMusicVolume(float volume) {
		if (manager != null) {
			LocalDB.updateMusicVolume(volume);
			manager.SetChannelVolume("music", volume);
            // Values near zero, as judged by Mathf.Approximately, pause the channel instead of
            // resuming it.
            if (volume > 0f && !Mathf.Approximately(volume, 0f))
            {
                manager.ResumeAll("music", volume);
            }
            else
            {
                manager.PauseAll("music");
            }
		}
	}

	public static void SetSoundVolume(float volume) {
		if (manager != null) {
			LocalDB.updateSoundVolume(volume);
			manager.SetChannelVolume("sound", volume);
            if (volume > 0f && !Mathf.Approximately(volume, 0f))
            {
                manager.ResumeAll("sound", volume);
            }
            else
            {
                manager.PauseAll("sound");
            }
        }
	}

    /// <summary>
    /// 继续播放音乐
    /// </summary>
    public static void ResumeMusic() {
		if (manager != null) {
			paused = false;
			manager.ResumeAll("music", LocalDB.musicVolume);
		}
	}

	/// <summary>
	/// Play a sound.
	/// </summary>
	/// <param name="name">声音nameeg:netsound.SOUND_FIRE.</param>
	/// <param name="volume">声音音量值 : volume为-1时表示使用全局音量值。当播放指定声音时，可以根据声音名设定相对于原音量值的增减.</param>
	/// <param name="loop">If set to <c>true</c> loop(循环播放).</param>
	public static void PlaySound(int name, float volume = -1, bool loop = false, float delayTime = 0) {
		if (manager != null) {
			// Any negative volume, the -1 default included, falls back to the saved sound volume.
			if (volume < 0) {
				volume = LocalDB.soundVolume;
			}
			manager.Play("sound", name, loop, volume, 1, AudioRolloffMode.Linear, delayTime);
		}
	}

    public static void StopSound(int name)
    {
        if (manager != null)
        {
            manager.Stop("sound", name);
        }
    }

	/// <summary>
	/// Plays a music.
	/// </summary>
	/// <param name="name">声音nameeg:netsound.SOUND_FIRE.</param>
	/// <param name="volume">声音音量值 : volume为-1时表示使用全局音量值。当播放指定声音时，可以根据声音名设定相对于原音量值的增减.</param>
	public static void PlayMusic(int name, float volume = -1) {
		if (manager != null) {
			if (volume < 0) {
				volume = LocalDB.musicVolume;
			}
			// Music is always played looping with no delay.
			manager.Play("music", name, true, volume, 1, AudioRolloffMode.Linear, 0);
		}
	}

    /// <summary>
    /// 暂停音乐，搭配退后台使用
    /// </summary>
    public static void pauseMusic()
    {
        if (manager != null)
        {
            paused = true;
            manager.PauseAll("music");
        }
    }

    public static void pauseMusic(int name)
    {
        if (manager != null)
        {
            paused = true;
            manager.Pause("music", name);
            if (firstPause) //游戏开始时最外面存在游戏音量，立刻暂停无法关闭，以此，延时.5s暂停一次，删除该回调
            {
                firstPause = false;
                // The delayed pause checks paused again, so a ResumeMusic within the half second
                // cancels it.
                IceTimer.Start(0.5f, 1, null, delegate
                {
                    if (paused)
                        manager.Pause("music", name);
                });
            }
        }
    }
}
