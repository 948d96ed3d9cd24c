using UnityEngine;

/// <summary>
/// Plays the music and one clip for each sound; the sources are muted by the saved settings.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public AudioSource m_MusicSource;
	public AudioSource m_SoundSource;

	[Header("Music")]
	public AudioClip m_MenuMusic;
	public AudioClip m_GameMusic;

	[Header("Sounds")]
	public AudioClip m_PlayerScream;
	public AudioClip m_BonusPickup;
	public AudioClip m_CoinCreate;
	public AudioClip m_CoinPickup;
	public AudioClip m_SwordSwish;
	public AudioClip m_EnemyHit;

	void Awake()
	{
		UpdateSoundConfig();
		// UIController calls these events without a null check, so they are assigned before its Start.
		var ui = FindObjectOfType<UIController>();
		ui.m_OnMainMenu += () => PlayMusic(m_MenuMusic);
		ui.m_OnGameStart += () => PlayMusic(m_GameMusic);
		ui.m_OnGameOver += m_MusicSource.Stop;
	}

	public void UpdateSoundConfig()
	{
		m_MusicSource.mute = !Game.m_MusicEnable;
		m_SoundSource.mute = !Game.m_SoundEnable;
	}

	void PlayMusic(AudioClip music)
	{
		m_MusicSource.clip = music;
		m_MusicSource.Play();
	}

	public void PlayerScream()
	{
		m_SoundSource.PlayOneShot(m_PlayerScream);
	}

	public void BonusPickup()
	{
		m_SoundSource.PlayOneShot(m_BonusPickup);
	}

	public void CoinCreate()
	{
		m_SoundSource.PlayOneShot(m_CoinCreate);
	}

	public void CoinPickup()
	{
		m_SoundSource.PlayOneShot(m_CoinPickup);
	}

	public void SwordSwish()
	{
		m_SoundSource.PlayOneShot(m_SwordSwish);
	}

	public void EnemyHit()
	{
		m_SoundSource.PlayOneShot(m_EnemyHit);
	}
}
