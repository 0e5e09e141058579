/*
 * Switches between three music tracks on one GameObject and keeps their shared volume. OnEnable
 * takes the first three AudioSources as game, menu and intro, so component order matters and fewer
 * than three makes indexing throw. Each Play method first reapplies the saved volume, which also
 * undoes an intro fade-out; the game and menu methods stop the other tracks and start their own
 * only if it isn't playing. Volume is stored in PlayerPrefs under MusicVolume, defaulting to 0.5.
 */
using UnityEngine;
using DG.Tweening;

public class MusicManager : MonoBehaviour
{
	public static float VOLUME_DEFAULT = 0.5f;

	private static MusicManager instance;

	private AudioSource audioMusicMenu;
	private AudioSource audioMusicGame;
	private AudioSource audioMusicIntro;

	public static MusicManager getInstance()
	{
		if (instance == null)
		{
			UnityEngine.Object[] managers = FindObjectsOfType(typeof(MusicManager));
			if (managers.Length > 1)
				Debug.Log("More than one instance of MusicManager was created");
			instance = (MusicManager) managers[0];
		}
		return instance;
	}

	public void OnEnable()
	{
		AudioSource[] sources = GetComponents<AudioSource>();
		audioMusicGame = sources[0];
		audioMusicMenu = sources[1];
		audioMusicIntro = sources[2];
	}

	public void PlayMusicGame()
	{
		InitMusicVolume(getMusicVolume());

		if (audioMusicMenu.isPlaying)
			audioMusicMenu.Stop();
		if (audioMusicIntro.isPlaying)
			audioMusicIntro.Stop();

		if (!audioMusicGame.isPlaying)
			audioMusicGame.Play();
	}

	public void PlayMusicMenu()
	{
		InitMusicVolume(getMusicVolume());

		if (audioMusicGame.isPlaying)
			audioMusicGame.Stop();
		if (audioMusicIntro.isPlaying)
			audioMusicIntro.Stop();

		if (!audioMusicMenu.isPlaying)
			audioMusicMenu.Play();
	}

	/// <summary>
	/// Unlike the other play methods, this restarts the intro on every call and leaves the menu and
	/// game tracks running.
	/// </summary>
	public void PlayMusicIntro()
	{
		InitMusicVolume(getMusicVolume());
		audioMusicIntro.Play();
	}

	public void StopMusic()
	{
		audioMusicIntro.Stop();
		audioMusicMenu.Stop();
		audioMusicGame.Stop();
	}

	/// <summary>
	/// Tweens only the intro volume linearly to 0 over 6 seconds without stopping it; the next Play
	/// call restores the volume.
	/// </summary>
	public void FadeoutMusic()
	{
		DOTween.To(() => audioMusicIntro.volume, x => audioMusicIntro.volume = x, 0, 6)
			.SetEase(Ease.Linear);
	}

	public float getMusicVolume()
	{
		if (PlayerPrefs.HasKey("MusicVolume"))
			return PlayerPrefs.GetFloat("MusicVolume");
		else
			return VOLUME_DEFAULT;
	}

	/// <summary>
	/// Applies to all three sources at once, then persists the value for getMusicVolume.
	/// </summary>
	public void SetMusicVolume(float vol)
	{
		InitMusicVolume(vol);
		PlayerPrefs.SetFloat("MusicVolume", vol);
	}

	public void InitMusicVolume(float vol)
	{
		audioMusicGame.volume = vol;
		audioMusicMenu.volume = vol;
		audioMusicIntro.volume = vol;
	}
}
