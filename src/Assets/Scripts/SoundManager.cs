/*
 * Central audio player reached through the static instance, which is assigned in Awake. Sound
 * effects pick a random clip from an array and play it as a one-shot on this object's AudioSource,
 * optionally after a coroutine delay. PlayClipLooping instead plays one clip on the GameManager's
 * AudioSource and stops it after a timer. Game and boss music use two sources crossfaded with
 * iTween, and m_isPlayingGameMusic records which one should be heard. Every play method except
 * PlayClipLooping returns early when the Mute preference is 1.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour
{
	public static SoundManager instance;

	public AudioSource sourceSFX;
	public AudioSource sourceMusicGame;
	public AudioSource sourceMusicBoss;

	public AudioClip[] m_Click1;
	public AudioClip[] m_Click2;
	public AudioClip[] m_PageTurn;
	public AudioClip[] m_PopUp;

	public AudioClip[] m_PopDown;

	public AudioClip[] m_FanFare;

	public AudioClip[] m_Attack;

	public AudioClip[] m_HumanRun;
	public AudioClip[] m_HumanLand;
	public AudioClip[] m_Jump;
	public AudioClip[] m_Death;
	public AudioClip[] m_Hurt;

	public AudioClip[] m_ScoobySniffing;
	public AudioClip[] m_ScoobySnack;
	public AudioClip[] m_ScoobySnackGold;

	public AudioClip[] m_BossKey;
	public AudioClip[] m_TreasureKey;

	public AudioClip[] m_Treasure;

	public AudioClip[] m_LegoBuild;
	public AudioClip[] m_LegoBuildComplete;

	public AudioClip[] m_SwitchOpen;
	public AudioClip[] m_SwitchClose;
	public AudioClip[] m_Trampoline;
	public AudioClip[] m_SecretFound;

	public AudioClip[] m_KeyPartsImpact;
	public AudioClip[] m_KeyPartsRattle;

	public AudioClip[] m_ItemAquired;

	public AudioClip[] m_WaterDrip;

	public AudioClip[] m_GenericImpact;

	public AudioClip[] m_DoorOpen;
	public AudioClip[] m_DoorClose;

	public AudioClip[] m_CircleWipeClose;
	public AudioClip[] m_CircleWipeOpen;

	public AudioClip[] m_JailDoorsClosing;
	public AudioClip[] m_JailDoorsClosed;
	public AudioClip[] m_KeyOnScreen;

	public AudioClip[] m_ButtonScale;

	public AudioClip[] m_GhostDeath;

	public float m_musicVolumeGame = 0.3f;

	public float m_musicVolumeBoss = 0.3f;

	private bool m_isPlayingGameMusic;
	public AudioSource mSource;

	void Awake()
	{
		instance = this;

		// GameManager.instance must already be set when this Awake runs, since its AudioSource is
		// read here.
		mSource = GameManager.instance.GetComponent<AudioSource>();

		sourceSFX = GetComponent<AudioSource>();

		m_isPlayingGameMusic = false;

		// m_isPlayingGameMusic was just set to false, so this call starts game music unless the
		// game is muted.
		PlayGameMusic();
	}

	void Start()
	{
		// Muting disables every active AudioSource that exists when Start runs.
		if (PlayerPrefs.GetInt("Mute") == 1)
		{
			AudioSource[] allAudio;
			allAudio = FindObjectsOfType<AudioSource>();
			foreach (AudioSource audio in allAudio)
			{
				audio.enabled = false;
			}
		}
		// These resting volumes are the same values the music crossfades tween toward.
		sourceMusicBoss.volume = m_musicVolumeBoss;
		sourceMusicGame.volume = m_musicVolumeGame;
	}	

	/// <summary>
	/// Plays _ac on the GameManager's source at _volume and stops that source after _timer seconds
	/// by invoking stopLoop; it does not check the Mute preference.
	/// </summary>
	public void PlayClipLooping(AudioClip _ac, float _volume, float _timer)
	{
		mSource.clip = _ac;
		mSource.volume = _volume;
		mSource.Play();
		Invoke("stopLoop", _timer);
	}

	void stopLoop()
	{
		mSource.Stop();
	}

	/// <summary>
	/// The shorter overloads default volume and pitch to 1 and forward to the three-argument
	/// version.
	/// </summary>
	public void PlayClip(AudioClip[] _ac)
	{
		PlayClip(_ac, 1f, 1f);
	}

	public void PlayClip(AudioClip[] _ac, float _volume)
	{
		PlayClip(_ac, _volume, 1f);
	}

	public void PlayClip(AudioClip[] _ac, float _volume, float _pitch)
	{
		if (PlayerPrefs.GetInt("Mute") == 1)
		{
			return;
		}

		// A null or empty clip array plays nothing.
		if(_ac == null || _ac.Length == 0)
		{
			return;
		}

		// Random.Range with int bounds excludes the upper bound; for example, a 3-clip array
		// yields index 0, 1 or 2.
		int choice = Random.Range(0, _ac.Length);

		// Pitch is set on the shared SFX source for this call only and put back to 1 right after
		// the clip starts.
		sourceSFX.pitch = _pitch;

		sourceSFX.PlayOneShot(_ac[choice], _volume);

		sourceSFX.pitch = 1;
	}

	/// <summary>
	/// The delayed overloads check mute and emptiness before starting the coroutine, and PlayClip
	/// checks both again when the delay ends.
	/// </summary>
	public void PlayClipDelayed(float _delay, AudioClip[] _ac)
	{
		if (PlayerPrefs.GetInt("Mute") == 1)
		{
			return;
		}
		
		if(_ac == null || _ac.Length == 0)
		{
			return;
		}

		StartCoroutine(delayedPlaySound(_delay, _ac, 1f,  1f));
	}

	public void PlayClipDelayed(float _delay, AudioClip[] _ac, float _volume)
	{
		if (PlayerPrefs.GetInt("Mute") == 1)
		{
			return;
		}
		
		if(_ac == null || _ac.Length == 0)
		{
			return;
		}
		
		
		StartCoroutine(delayedPlaySound(_delay, _ac, _volume, 1f));
	}

	public void PlayClipDelayed(float _delay, AudioClip[] _ac, float _volume, float _pitch)
	{
		if (PlayerPrefs.GetInt("Mute") == 1)
		{
			return;
		}
		
		if(_ac == null || _ac.Length == 0)
		{
			return;
		}

		StartCoroutine(delayedPlaySound(_delay, _ac, _volume, _pitch));
	}

	IEnumerator delayedPlaySound(float _delay, AudioClip[] _ac, float _volume, float _pitch)
	{
		yield return new WaitForSeconds(_delay);
		PlayClip(_ac, _volume, _pitch);
	}

	public void PlayBossMusic()
	{
		if (PlayerPrefs.GetInt("Mute") == 1)
		{
			return;
		}

		// This method acts only when game music is the current choice, so repeated calls do
		// nothing.
		if(m_isPlayingGameMusic)
		{
			m_isPlayingGameMusic = false;
			
			// A boss source that is not yet playing is started at volume 0 so it can fade in.
			if(!sourceMusicBoss.isPlaying)
			{
				sourceMusicBoss.Play();
				sourceMusicBoss.volume = 0f;
			}
			
			if(sourceMusicGame.isPlaying)
			{
				// Crossfade: game music falls to 0 in 0.3 s while boss music rises to
				// m_musicVolumeBoss in 0.5 s. When the rise finishes, updatePlayStateOfActiveAudio
				// stops the game source.
				iTween.AudioTo(gameObject, iTween.Hash("audiosource", sourceMusicGame, "volume", 0f, "time", 0.3f));
				iTween.AudioTo(gameObject, iTween.Hash("audiosource", sourceMusicBoss, "volume", m_musicVolumeBoss, "time", 0.5f, "oncomplete","updatePlayStateOfActiveAudio", "oncompletetarget", gameObject));
			}
			else{sourceMusicBoss.volume = m_musicVolumeBoss;}
			
		}
	}

	/// <summary>
	/// Mirror of PlayBossMusic: it acts only when boss music is the current choice and fades game
	/// music in over 0.5 s while boss music fades out.
	/// </summary>
	public void PlayGameMusic()
	{

		if (PlayerPrefs.GetInt("Mute") == 1)
		{
			return;
		}

		if(!m_isPlayingGameMusic)
		{
			m_isPlayingGameMusic = true;

			if(!sourceMusicGame.isPlaying)
			{
				sourceMusicGame.Play();
				sourceMusicGame.volume = 0f;
			}
			
			if(sourceMusicBoss.isPlaying)
			{
				iTween.AudioTo(gameObject, iTween.Hash("audiosource", sourceMusicBoss, "volume", 0f, "time", 0.3f));
				iTween.AudioTo(gameObject, iTween.Hash("audiosource", sourceMusicGame, "volume", m_musicVolumeGame, "time", 0.5f, "oncomplete", "updatePlayStateOfActiveAudio", "oncompletetarget", gameObject));
			}
			else{sourceMusicGame.volume = m_musicVolumeGame;}
		}
	}

	/// <summary>
	/// Stops the source not selected by m_isPlayingGameMusic. The flag is read when the fade
	/// finishes, so a switch made mid-fade stops the right source.
	/// </summary>
	private void updatePlayStateOfActiveAudio()
	{
		if(m_isPlayingGameMusic)
		{
			if(sourceMusicBoss.isPlaying){sourceMusicBoss.Stop();}
		}
		else
		{
			if(sourceMusicGame.isPlaying){sourceMusicGame.Stop();}
		}
	}
}
