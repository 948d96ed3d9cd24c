using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// One test for each job of the game, from the start, as a player drives it.
/// </summary>
public class JobTests
{
	[Fact]
	public void Launch_opens_the_doors_on_the_main_menu_with_the_saved_coins_and_top_score_and_counts_the_run()
	{
		// The preferences are written after the reset and Start is told not to reset, so the
		// launch reads them.
		Engine.Reset();
		PlayerPrefs.SetInt("coins_num", 7);
		PlayerPrefs.SetInt("top_score", 5);
		PlayerPrefs.SetInt("number_of_runs", 3);
		Phone.Start(reset: false);
		Assert.True(Phone.Shows("MainMenu"));
		Assert.Equal("7", Phone.Text("Coins"));
		Assert.Equal("5", Phone.Text("TopScore"));
		Assert.Equal(-10, GameObject.Find("LeftDoor").transform.localPosition.x);
		// Three saved runs become four because the launch counts itself.
		Assert.Equal(4, Game.m_NumberOfRuns);
	}

	[Fact]
	public void Play_shows_the_game_the_player_the_first_two_enemies_and_the_left_hand()
	{
		var gpc = Phone.Play();
		Assert.True(Phone.Shows("GameUI"));
		Assert.False(Phone.Shows("MainMenu"));
		Assert.NotNull(Object.FindObjectOfType<Player>());
		Assert.Single(gpc.m_EnemiesController.m_LeftEnemies);
		Assert.Single(gpc.m_EnemiesController.m_RightEnemies);
		Assert.True(Phone.Shows("LeftHand"));
		Assert.False(Phone.Shows("RightHand"));
	}

	[Fact]
	public void Strikes_by_key_and_by_button_kill_the_enemy_in_the_strike_zone_and_feed_the_time_bar()
	{
		Phone.Play();
		Engine.ReleaseKey(KeyCode.LeftArrow);
		// Wait(0.4f) steps 24 frames of 1/60 s so the strike completes before the count and the
		// time bar are read.
		Phone.Wait(0.4f);
		Assert.Equal("1", Phone.Text("EnemyCount"));
		Assert.True(GameObject.Find("TimeBar").GetComponent<Image>().fillAmount > 0.5f);
		// The MoveRight button is expected to strike the right-hand enemy like the right arrow;
		// two kills make a top score of 2.
		Phone.Tap("MoveRight");
		Assert.Equal("2", Phone.Text("EnemyCount"));
		Assert.Equal(2, Game.m_TopScore);
	}

	[Fact]
	public void An_enemy_not_struck_ends_the_game_with_the_score_reported_an_interstitial_and_the_video_continue()
	{
		// With m_GamesBeforeAd at 1, the very first game over already shows an interstitial; Lose
		// strikes once, so the score is 1.
		Phone.Lose(gpc => gpc.m_Balance.m_GamesBeforeAd = 1);
		Assert.Null(Object.FindObjectOfType<Player>());
		Assert.Equal("1", Phone.Text("Score"));
		Assert.Equal("1", Phone.Text("TopScoreGameOver"));
		Assert.Equal(1, PlayGamesPlatform.Instance.m_Scores[GPGSIds.leaderboard_top_players]);
		Assert.Equal(1, AdNetwork.s_InterstitialsShown);
		Assert.True(Phone.Shows("ContinueVideo"));
		Assert.False(Phone.Shows("ContinueCoins"));
	}

	[Fact]
	public void Continue_for_coins_pays_the_price_and_resumes_with_the_kills_kept()
	{
		Engine.Reset();
		// A balance of exactly 100 is expected to buy the continue and leave 0, so the continue
		// costs all 100 coins.
		PlayerPrefs.SetInt("coins_num", 100);
		Phone.Lose(reset: false);
		Phone.Tap("ContinueCoins");
		Assert.Equal(0, Game.m_CoinsNum);
		Assert.True(Phone.Shows("GameUI"));
		Assert.NotNull(Object.FindObjectOfType<Player>());
		// The single kill made before losing is still counted after resuming.
		Assert.Equal("1", Phone.Text("EnemyCount"));
	}

	[Fact]
	public void Continue_after_a_rewarded_video_unlocks_the_continue_that_resumes_the_game()
	{
		Phone.Lose();
		Phone.Tap("ContinueVideo");
		Assert.False(Phone.Shows("ContinueVideo"));
		Phone.Tap("ContinueUnlocked");
		Assert.True(Phone.Shows("GameUI"));
		Assert.Equal("1", Phone.Text("EnemyCount"));
	}

	[Fact]
	public void A_coin_placed_after_the_kills_is_picked_up_on_the_jump_to_the_other_side()
	{
		// With m_EnemiesBeforeCoin at 1, a coin appears after the first kill and is collected by
		// the second strike, not the first.
		var gpc = Phone.Play(g => g.m_Balance.m_EnemiesBeforeCoin = 1);
		Phone.Strike(gpc);
		Assert.True(Phone.Shows("Coin(Clone)"));
		Assert.Equal(0, Game.m_CoinsNum);
		Phone.Strike(gpc);
		Assert.False(Phone.Shows("Coin(Clone)"));
		Assert.Equal(1, Game.m_CoinsNum);
		Assert.Equal("1", Phone.Text("GameCoins"));
	}

	[Fact]
	public void Killing_the_enemy_with_the_bonus_fights_by_itself_for_the_bonus_time()
	{
		var gpc = Phone.Play(g =>
		{
			// A zero chance of two-health enemies makes each strike a kill, so the third kill is
			// the bonus enemy. More than three kills show the bonus fighting on its own, and after
			// 0.5 s the count must stop rising.
			g.m_Balance.m_TwoHealthEnemyChance = g.m_Balance.m_TwoHealthEnemyChanceInc = 0;
			g.m_Balance.m_EnemiesBeforeBonus = 3;
			g.m_Balance.m_AutoFightBonusTime = 0.5f;
		});
		for (int strike = 0; strike < 3; strike++)
		{
			Phone.Strike(gpc);
		}
		Assert.True(gpc.m_AutoPlay);
		Assert.True(gpc.m_EnemyKilled > 3);
		Phone.Wait(0.5f);
		Assert.False(gpc.m_AutoPlay);
		var kills = gpc.m_EnemyKilled;
		Phone.Wait(0.5f);
		Assert.Equal(kills, gpc.m_EnemyKilled);
	}

	[Fact]
	public void The_music_toggle_mutes_the_music_and_lasts_to_the_next_start()
	{
		Phone.Start();
		Phone.Tap("Settings");
		Phone.Tap("Music");
		Assert.True(Object.FindObjectOfType<SoundManager>().m_MusicSource.mute);
		// Starting again without a reset keeps the saved settings: music stays muted with its
		// checkmark hidden, while sound stays on.
		Phone.Start(reset: false);
		Phone.Tap("Settings");
		Assert.False(Phone.Shows("MusicChecked"));
		Assert.True(Phone.Shows("SoundChecked"));
		Assert.True(Object.FindObjectOfType<SoundManager>().m_MusicSource.mute);
		Assert.False(Object.FindObjectOfType<SoundManager>().m_SoundSource.mute);
	}

	[Fact]
	public void Remove_ads_changes_nothing_unpaid_and_once_paid_gives_coins_hides_the_button_and_stops_interstitials()
	{
		Phone.Lose(gpc => gpc.m_Balance.m_GamesBeforeAd = 1);
		Phone.Tap("RemoveAds");
		Assert.False(Game.m_AdsRemoved);
		Assert.Equal(0, Game.m_CoinsNum);
		AppStore.s_Bought.Add("remove_ads");
		Phone.Tap("RemoveAds");
		Assert.True(Game.m_AdsRemoved);
		Assert.Equal(200, Game.m_CoinsNum);
		Assert.False(Phone.Shows("RemoveAds"));
		Phone.Tap("Restart");
		Phone.Strike(Object.FindObjectOfType<GameProcessController>());
		Phone.Until(() => Phone.Shows("GameOver"));
		// The second game over, with ads removed, leaves the interstitial count at the 1 from the
		// first.
		Assert.Equal(1, AdNetwork.s_InterstitialsShown);
	}

	[Fact]
	public void Restore_processes_the_products_the_store_reports_owned()
	{
		Phone.Start();
		Phone.Tap("Restore");
		Assert.False(Game.m_AdsRemoved);
		AppStore.s_Bought.Add("remove_ads");
		Phone.Tap("Restore");
		Assert.True(Game.m_AdsRemoved);
		Assert.Equal("200", Phone.Text("Coins"));
	}

	[Fact]
	public void The_leaderboard_shows_the_best_score()
	{
		Phone.Lose();
		Phone.Tap("Home");
		var screen = new StringWriter();
		var console = Console.Out;
		Console.SetOut(screen);
		try
		{
			Phone.Tap("Leaderboard");
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains(GPGSIds.leaderboard_top_players + ": best score 1", screen.ToString());
	}

	[Fact]
	public void Restart_starts_a_new_game_and_home_goes_back_to_the_menu()
	{
		var gpc = Phone.Lose();
		Phone.Tap("Restart");
		Assert.True(Phone.Shows("GameUI"));
		// A restart clears the enemy counter text to empty.
		Assert.Equal("", Phone.Text("EnemyCount"));
		Assert.NotNull(Object.FindObjectOfType<Player>());
		Phone.Strike(gpc);
		Phone.Until(() => Phone.Shows("GameOver"));
		Phone.Tap("Home");
		Assert.True(Phone.Shows("MainMenu"));
		Assert.False(Phone.Shows("GameOver"));
	}

	[Fact]
	public void Night_falls_after_the_first_move_and_the_day_comes_back_at_game_over()
	{
		// A day length of 1 makes the sky move away from white within half a second of the first
		// move.
		var gpc = Phone.Play(g => g.m_DayNightController.m_DayLength = 1);
		var sky = GameObject.Find("Sky").GetComponent<SpriteRenderer>();
		Assert.Equal(Color.white, sky.color);
		Phone.Strike(gpc);
		Phone.Wait(0.5f);
		Assert.NotEqual(Color.white, sky.color);
		Phone.Until(() => Phone.Shows("GameOver"));
		Assert.Equal(Color.white, sky.color);
	}

	[Fact]
	public void The_frames_per_second_show_only_when_the_balance_asks()
	{
		Phone.Start();
		Assert.Equal("", Phone.Text("FPS"));
		Phone.Start(gpc => gpc.m_Balance.m_ShowFPS = true);
		Phone.Wait(1);
		// Frames are stepped at exactly 1/60 s, so one second of waiting should read close to 60.
		Assert.InRange(int.Parse(Phone.Text("FPS").Replace(" FPS", "")), 58, 61);
	}

	[Fact]
	public void The_autoplay_switch_fights_until_it_is_turned_off()
	{
		// With no two-health enemies each autoplay strike kills: at least five kills in two
		// seconds, then none in the second after autoplay is switched off.
		var gpc = Phone.Play(g => g.m_Balance.m_TwoHealthEnemyChance = g.m_Balance.m_TwoHealthEnemyChanceInc = 0);
		gpc.m_AutoPlay = true;
		Phone.Wait(2);
		Assert.True(gpc.m_EnemyKilled >= 5);
		gpc.m_AutoPlay = false;
		var kills = gpc.m_EnemyKilled;
		Phone.Wait(1);
		Assert.Equal(kills, gpc.m_EnemyKilled);
	}

	[Fact]
	public void A_pressed_button_shrinks_until_released()
	{
		Phone.Start();
		var play = GameObject.Find("Play");
		// OnPointerDown is called directly with no event data; the tap that follows sends the
		// release, which restores the scale to 1.
		play.GetComponent<ScaleOnClick>().OnPointerDown(null);
		Assert.Equal(0.9f, play.transform.localScale.x);
		Phone.Tap("Play");
		Assert.Equal(1f, play.transform.localScale.x);
	}

	[Fact]
	public void The_settings_show_the_android_toggles_and_hide_the_ios_ones()
	{
		Phone.Start();
		Phone.Tap("Settings");
		Assert.True(Phone.Shows("OnlyAndroid"));
		Assert.False(Phone.Shows("OnlyIOS"));
	}
}
