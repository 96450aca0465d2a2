using System;
using UnityEngine;

/// <summary>
/// Music and sound volumes kept in PlayerPrefs, 1 when never set.
/// </summary>
public static class UserSettings
{
	private const string KEY_MUSIC_VOLUME = "music_volume";
	private const string KEY_SOUND_VOLUME = "sound_volume";

	/// <summary>
	/// Raised at each sound volume change.
	/// </summary>
	public static event Action SoundVolumeChanged;

	/// <summary>
	/// Raised when SoundEnabled flips.
	/// </summary>
	public static event Action SoundChanged;

	public static float MusicVolume
	{
		get { return PlayerPrefs.GetFloat(KEY_MUSIC_VOLUME, 1f); }
	}

	public static float SoundVolume
	{
		get { return PlayerPrefs.GetFloat(KEY_SOUND_VOLUME, 1f); }
	}

	public static bool SoundEnabled
	{
		get { return SoundVolume > 0f; }
	}

	public static void SetMusicVolume(float volume)
	{
		PlayerPrefs.SetFloat(KEY_MUSIC_VOLUME, volume);
		PlayerPrefs.Save();
	}

	public static void SetSoundVolume(float volume)
	{
		bool wasEnabled = SoundEnabled;
		PlayerPrefs.SetFloat(KEY_SOUND_VOLUME, volume);
		PlayerPrefs.Save();

		if (SoundVolumeChanged != null)
			SoundVolumeChanged();
		if (wasEnabled != SoundEnabled && SoundChanged != null)
			SoundChanged();
	}
}
