/*
 * Exposes saved player stats and settings as static properties stored in PlayerPrefs, and adds one
 * run each time this component awakes.
 */
using UnityEngine;

public class Game : MonoBehaviour {
	static public int m_NumberOfRuns
	{
		get
		{
			// Missing integer keys read as 0, so a fresh install starts with no runs, coins or top
			// score.
			return PlayerPrefs.GetInt("number_of_runs");
		}
		set
		{
			PlayerPrefs.SetInt("number_of_runs", value);
		}
	}

	static public int m_CoinsNum
	{
		get
		{
			return PlayerPrefs.GetInt("coins_num");
		}
		set
		{
			PlayerPrefs.SetInt("coins_num", value);
		}
	}

	static public int m_TopScore
	{
		get
		{
			return PlayerPrefs.GetInt("top_score");
		}
		set
		{
			PlayerPrefs.SetInt("top_score", value);
		}
	}

	static public bool m_MusicEnable
	{
		get
		{
			if (!PlayerPrefs.HasKey("music_enable"))
			{
				// The first read stores true, so music and, in the same way below, sound start out
				// enabled.
				m_MusicEnable = true;
			}
			return PlayerPrefsUtility.GetBool("music_enable", false);
		}
		set
		{
			PlayerPrefsUtility.SetBool("music_enable", value);
		}
	}

	static public bool m_SoundEnable
	{
		get
		{
			if (!PlayerPrefs.HasKey("sound_enable"))
			{
				m_SoundEnable = true;
			}
			return PlayerPrefsUtility.GetBool("sound_enable", false);
		}
		set
		{
			PlayerPrefsUtility.SetBool("sound_enable", value);
		}
	}

	static public bool m_AdsRemoved
	{
		get
		{
			return PlayerPrefsUtility.GetBool("ads_removed", false);
		}
		set
		{
			PlayerPrefsUtility.SetBool("ads_removed", value);
		}
	}

    void Awake()
    {
        ++m_NumberOfRuns;
    }
}
