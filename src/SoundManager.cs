/*
 * Plays sound effects through the AudioSource on the same object. Each PlayX method passes one
 * clip field to Play, which reads the saved volume and plays the clip with PlayOneShot.
 * getInstance finds the scene's SoundManager on first use and caches it. OnEnable must run before
 * the first Play, since it sets the audio source. The volume lives in PlayerPrefs; 1 is used until
 * one is saved.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sound effects through the AudioSource on the same object, one clip per
/// sound, at the volume saved in the settings.
/// </summary>
public class SoundManager : MonoBehaviour
{
	/// <summary>
	/// Volume used while nothing is saved under the volume key.
	/// </summary>
	public static float VOLUMNE_DEFAULT = 1.0f;

	/// <summary>
	/// PlayerPrefs key of the saved volume, shared by the getter and the setter.
	/// </summary>
	private static readonly string KEY_SOUND_VOLUME = "SoundVolume";

	/// <summary>
	/// Found once by getInstance and then reused.
	/// </summary>
	private static SoundManager instance;

	/// <summary>
	/// Taken from this object in OnEnable; Play uses it for every sound.
	/// </summary>
	private AudioSource audioSource;

	/// <summary>
	/// Clips assigned on the component; every PlayX method plays exactly one of these fields.
	/// </summary>
	public AudioClip clipAirAttack;
	public AudioClip clipAirplanes;
	public AudioClip clipBananaPeelSlip;
	public AudioClip clipBlock;
	public AudioClip clipBloodSquirt;
	public AudioClip clipBombDrop;
	public AudioClip clipBoostDefense;
	public AudioClip clipBulletImpact;
	public AudioClip clipCashGain;
	public AudioClip clipClip;
	public AudioClip clipDead;
	public AudioClip clipDoorOpen;
	public AudioClip clipDrill;
	public AudioClip clipElectricity;
	public AudioClip clipEndFx;
	public AudioClip clipEngine;
	public AudioClip clipExplode;
	public AudioClip clipExplodeCannon;
	public AudioClip clipExplodeCannonBall;
	public AudioClip clipFire;
	public AudioClip clipFirework;
	public AudioClip clipFireworks;
	public AudioClip clipFlame;
	public AudioClip clipGameLost;
	public AudioClip clipGameWon;
	public AudioClip clipGlassBreak;
	public AudioClip clipGunCocking;
	public AudioClip clipHammer;
	public AudioClip clipHandWrite;
	public AudioClip clipIceFreezing;
	public AudioClip clipJetPlane;
	public AudioClip clipMP5Fire;
	public AudioClip clipMachineGun;
	public AudioClip clipMatch;
	public AudioClip clipMetroid;
	public AudioClip clipMissile;
	public AudioClip clipNuclearBomb;
	public AudioClip clipPickItem;
	public AudioClip clipPop;
	public AudioClip clipPunch;
	public AudioClip clipRecovery;
	public AudioClip clipRunning;
	public AudioClip clipScream;
	public AudioClip clipShuriken;
	public AudioClip clipSlam;
	public AudioClip clipSniperScope;
	public AudioClip clipTick;
	public AudioClip clipType;
	public AudioClip clipVoiceEnemyDown;
	public AudioClip clipVoiceEngage;
	public AudioClip clipVoiceGetReady;
	public AudioClip clipVoiceHaha;
	public AudioClip clipVoiceHurt;
	public AudioClip clipVoiceTakeCover;
	public AudioClip clipVoiceTakingFire;
	public AudioClip clipVoiceVictory;
	public AudioClip clipWarning;
	public AudioClip clipWaterDrop;
	public AudioClip clipWindBlow;
	public AudioClip clipWoosh;
	public AudioClip clipYell;

	public static SoundManager getInstance()
	{
		if (instance == null)
		{
			// Searches the loaded scene objects only when no instance is cached yet.
			UnityEngine.Object[] managers = FindObjectsOfType(typeof(SoundManager));
			// More than one manager is only logged; the first one returned is kept.
			if (managers.Length > 1)
				Debug.Log("More than one instance of SoundManager was created");
			instance = (SoundManager) managers[0];
		}
		return instance;
	}

	public void OnEnable()
	{
		// Runs each time the component is enabled, so the cached source is refreshed then.
		audioSource = GetComponent<AudioSource>();
	}

	public float getSoundVolume()
	{
		// HasKey separates a saved 0, meaning sound off, from no saved value.
		if (PlayerPrefs.HasKey(KEY_SOUND_VOLUME))
			return PlayerPrefs.GetFloat(KEY_SOUND_VOLUME);
		else
			return VOLUMNE_DEFAULT;
	}

	public void SetSoundVolume(float volume)
	{
		// The value is stored as given; any value of 0 or less silences Play.
		PlayerPrefs.SetFloat(KEY_SOUND_VOLUME, volume);
	}

	/// <summary>
	/// Plays the clip once over whatever else is playing; nothing when the sound is off.
	/// </summary>
	private void Play(AudioClip clip)
	{
		// Read on every call, so a volume changed in the settings applies to the next sound.
		float volume = getSoundVolume();
		if (volume > 0)
		{
			// PlayOneShot layers the clip over sounds already playing, scaled by the saved volume.
			audioSource.PlayOneShot(clip, volume);
		}
	}

	/// <summary>
	/// Every method from here on has this shape; a new sound needs a clip field and one such
	/// method.
	/// </summary>
	public void PlayAirAttack()
	{
		Play(clipAirAttack);
	}

	public void PlayAirplanes()
	{
		Play(clipAirplanes);
	}

	public void PlayBananaPeelSlip()
	{
		Play(clipBananaPeelSlip);
	}

	public void PlayBlock()
	{
		Play(clipBlock);
	}

	public void PlayBloodSquirt()
	{
		Play(clipBloodSquirt);
	}

	public void PlayBombDrop()
	{
		Play(clipBombDrop);
	}

	public void PlayBoostDefense()
	{
		Play(clipBoostDefense);
	}

	public void PlayBulletImpact()
	{
		Play(clipBulletImpact);
	}

	public void PlayCashGain()
	{
		Play(clipCashGain);
	}

	public void PlayClip()
	{
		Play(clipClip);
	}

	public void PlayDead()
	{
		Play(clipDead);
	}

	public void PlayDoorOpen()
	{
		Play(clipDoorOpen);
	}

	public void PlayDrill()
	{
		Play(clipDrill);
	}

	public void PlayElectricity()
	{
		Play(clipElectricity);
	}

	public void PlayEndFx()
	{
		Play(clipEndFx);
	}

	public void PlayEngine()
	{
		Play(clipEngine);
	}

	public void PlayExplode()
	{
		Play(clipExplode);
	}

	/// <summary>
	/// Cannon.TakeDamage calls this only when the cannon's hit points first reach zero.
	/// </summary>
	public void PlayExplodeCannon()
	{
		Play(clipExplodeCannon);
	}

	public void PlayExplodeCannonBall()
	{
		Play(clipExplodeCannonBall);
	}

	public void PlayFire()
	{
		Play(clipFire);
	}

	/// <summary>
	/// Plays clipFirework; PlayFireworks plays the separate clipFireworks field.
	/// </summary>
	public void PlayFirework()
	{
		Play(clipFirework);
	}

	public void PlayFireworks()
	{
		Play(clipFireworks);
	}

	public void PlayFlame()
	{
		Play(clipFlame);
	}

	public void PlayGameLost()
	{
		Play(clipGameLost);
	}

	public void PlayGameWon()
	{
		Play(clipGameWon);
	}

	public void PlayGlassBreak()
	{
		Play(clipGlassBreak);
	}

	public void PlayGunCocking()
	{
		Play(clipGunCocking);
	}

	public void PlayHammer()
	{
		Play(clipHammer);
	}

	public void PlayHandWrite()
	{
		Play(clipHandWrite);
	}

	public void PlayIceFreezing()
	{
		Play(clipIceFreezing);
	}

	public void PlayJetPlane()
	{
		Play(clipJetPlane);
	}

	public void PlayMP5Fire()
	{
		Play(clipMP5Fire);
	}

	public void PlayMachineGun()
	{
		Play(clipMachineGun);
	}

	public void PlayMatch()
	{
		Play(clipMatch);
	}

	public void PlayMetroid()
	{
		Play(clipMetroid);
	}

	public void PlayMissile()
	{
		Play(clipMissile);
	}

	public void PlayNuclearBomb()
	{
		Play(clipNuclearBomb);
	}

	public void PlayPickItem()
	{
		Play(clipPickItem);
	}

	public void PlayPop()
	{
		Play(clipPop);
	}

	public void PlayPunch()
	{
		Play(clipPunch);
	}

	public void PlayRecovery()
	{
		Play(clipRecovery);
	}

	public void PlayRunning()
	{
		Play(clipRunning);
	}

	public void PlayScream()
	{
		Play(clipScream);
	}

	public void PlayShuriken()
	{
		Play(clipShuriken);
	}

	public void PlaySlam()
	{
		Play(clipSlam);
	}

	public void PlaySniperScope()
	{
		Play(clipSniperScope);
	}

	public void PlayTick()
	{
		Play(clipTick);
	}

	public void PlayType()
	{
		Play(clipType);
	}

	/// <summary>
	/// Voice lines take the same path and volume as the effects.
	/// </summary>
	public void PlayVoiceEnemyDown()
	{
		Play(clipVoiceEnemyDown);
	}

	public void PlayVoiceEngage()
	{
		Play(clipVoiceEngage);
	}

	public void PlayVoiceGetReady()
	{
		Play(clipVoiceGetReady);
	}

	public void PlayVoiceHaha()
	{
		Play(clipVoiceHaha);
	}

	public void PlayVoiceHurt()
	{
		Play(clipVoiceHurt);
	}

	public void PlayVoiceTakeCover()
	{
		Play(clipVoiceTakeCover);
	}

	public void PlayVoiceTakingFire()
	{
		Play(clipVoiceTakingFire);
	}

	public void PlayVoiceVictory()
	{
		Play(clipVoiceVictory);
	}

	public void PlayWarning()
	{
		Play(clipWarning);
	}

	public void PlayWaterDrop()
	{
		Play(clipWaterDrop);
	}

	public void PlayWindBlow()
	{
		Play(clipWindBlow);
	}

	public void PlayWoosh()
	{
		Play(clipWoosh);
	}

	/// <summary>
	/// Like every PlayX method, this plays nothing while the saved volume is 0 or less.
	/// </summary>
	public void PlayYell()
	{
		Play(clipYell);
	}
}
