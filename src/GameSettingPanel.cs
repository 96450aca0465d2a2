/*
 * Connects the music and sound sliders and mute buttons to the stored user settings and to UFE's
 * volume. Start copies the stored volumes into the sliders and shows each one's enabled or
 * disabled icon. Moving a slider saves its value. Each button switches between zero and the level
 * remembered before muting. Every change is passed on to UFE so it takes effect at once.
 */
using UnityEngine;

public class GameSettingPanel : MonoBehaviour {

	public GameObject SoundEnable;
	
	public GameObject SoundDisable;

	public GameObject MusicEnable;

	public GameObject MusicDisable;

	public UISlider Music;

	public UISlider Sound;

	/// <summary>
	/// Music level remembered at the last button mute, which the next button press restores. Start
	/// sets it to the stored value.
	/// </summary>
	private float prevValueMus;
	
	private float prevValueSound;

	private void Start()
	{
		Music.value = UserSettings.MusicVolume;
		Sound.value = UserSettings.SoundVolume;

		prevValueMus = Music.value;
		prevValueSound = Sound.value;

		if (Music.value > 0)
		{
			MusicEnable.SetActive(true);
			MusicDisable.SetActive(false);
		}
		else
		{
			MusicEnable.SetActive(false);
			MusicDisable.SetActive(true);
		}
		if (Sound.value > 0)
		{
			SoundEnable.SetActive(true);
			SoundDisable.SetActive(false);
		}
		else
		{
			SoundEnable.SetActive(false);
			SoundDisable.SetActive(true);
		}
		// ForceUpdate redraws the sliders after their values are set in code.
		Music.ForceUpdate();
		Sound.ForceUpdate();
	}

	public void SetSoundVolume()
	{
		UserSettings.SetSoundVolume(Sound.value);
		if (Sound.value > 0)
		{
			SoundEnable.SetActive(true);
			SoundDisable.SetActive(false);
		}
		else
		{
			SoundEnable.SetActive(false);
			SoundDisable.SetActive(true);
		}
		if (Sound.value > 0)
		{
			SoundEnable.SetActive(true);
			SoundDisable.SetActive(false);
		}
		else
		{
			SoundEnable.SetActive(false);
			SoundDisable.SetActive(true);
		}
		UFE.SetSoundFXVolume(UserSettings.SoundVolume);
	}

	public void SetMusicVolume()
	{
		UserSettings.SetMusicVolume(Music.value);
		if (Music.value > 0)
		{
			MusicEnable.SetActive(true);
			MusicDisable.SetActive(false);
		}
		else
		{
			MusicEnable.SetActive(false);
			MusicDisable.SetActive(true);
		}
		if (Music.value > 0)
		{
			MusicEnable.SetActive(true);
			MusicDisable.SetActive(false);
		}
		else
		{
			MusicEnable.SetActive(false);
			MusicDisable.SetActive(true);
		}
		UFE.SetMusicVolume(UserSettings.MusicVolume);
	}

	public void SoundButtonClick()
	{
		// The enabled icon decides which way the button goes. Dragging the slider to zero leaves
		// prevValueSound as it was, so the button then restores the level kept at the last mute or
		// at Start.
		if (SoundEnable.activeSelf)
		{
			prevValueSound = Sound.value;
			UserSettings.SetSoundVolume(0);
			SoundEnable.SetActive(false);
			SoundDisable.SetActive(true);
			Sound.value = 0;
		}
		else
		{
			UserSettings.SetSoundVolume(prevValueSound);
			SoundEnable.SetActive(true);
			SoundDisable.SetActive(false);
			Sound.value = prevValueSound;
			Sound.ForceUpdate();

		}
		UFE.SetSoundFXVolume(UserSettings.SoundVolume);
	}

	public void MusicButtonClick()
	{
		if (MusicEnable.activeSelf)
		{
			prevValueMus = Music.value;
			UserSettings.SetMusicVolume(0);
			MusicEnable.SetActive(false);
			MusicDisable.SetActive(true);
			Music.value = 0;
		}
		else
		{
			UserSettings.SetMusicVolume(prevValueMus);
			MusicEnable.SetActive(true);
			MusicDisable.SetActive(false);
			Music.value = prevValueMus;
			Music.ForceUpdate();
		}
		UFE.SetMusicVolume(UserSettings.MusicVolume);
	}
}
