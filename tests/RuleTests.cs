/*
 * Checks the spawner, strike and move rules and the game-over offers on a started game. It calls
 * EnemiesController and UIController methods directly instead of playing through, so each rule is
 * seen on its own. The expected healths, bonuses and offers are spelled out in the assertions.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests
{
	/// <summary>
	/// Starts a new game, then fixes the two-health chance by setting both its current and maximum
	/// value, sets the bonus spacing and resets the controller before any spawn is made here.
	/// </summary>
	static EnemiesController Spawner(float twoHealthChance, int enemiesBeforeBonus = 30)
	{
		var gpc = Phone.Start();
		gpc.m_Balance.m_TwoHealthEnemyChance = gpc.m_Balance.m_MaxTwoHealthEnemyChance = twoHealthChance;
		gpc.m_Balance.m_EnemiesBeforeBonus = enemiesBeforeBonus;
		gpc.m_EnemiesController.Reset();
		return gpc.m_EnemiesController;
	}

	/// <summary>
	/// Runs one new-round spawn for each listed side, in the order given.
	/// </summary>
	static void Spawn(EnemiesController enemies, params Position[] sides)
	{
		foreach (var side in sides)
		{
			enemies.OnBeforeNewRound(side, true);
		}
	}

	[Fact]
	public void A_shielded_spawn_skips_the_next_round_a_side_at_three_health_spawns_nothing_and_bonuses_ride_every_nth_spawn()
	{
		// At a two-health chance of 1 with a bonus every 2 spawns, six spawns are expected to
		// leave left healths 1 and 2, right healths 1 and 1, and bonuses only on the right.
		var enemies = Spawner(1, 2);
		Spawn(enemies, Position.Left, Position.Right, Position.Left, Position.Right, Position.Right, Position.Left);
		Assert.Equal(new[] { 1, 2 }, enemies.m_LeftEnemies.Select(enemy => enemy.m_Health));
		Assert.Equal(new[] { 1, 1 }, enemies.m_RightEnemies.Select(enemy => enemy.m_Health));
		Assert.All(enemies.m_LeftEnemies, enemy => Assert.Null(enemy.m_Bonus));
		Assert.All(enemies.m_RightEnemies, enemy => Assert.NotNull(enemy.m_Bonus));
	}

	[Fact]
	public void A_strike_hits_every_enemy_in_the_strike_zone_and_a_shielded_one_takes_two_hits()
	{
		var enemies = Spawner(1);
		Spawn(enemies, Position.Left, Position.Right, Position.Left);
		var shielded = enemies.m_LeftEnemies[1];
		// An m_RoundsAlive of 2 puts an enemy in the strike zone, the same test that Phone.Strike
		// uses.
		enemies.m_LeftEnemies.ForEach(enemy => enemy.m_RoundsAlive = 2);
		enemies.HandleHit(enemies.m_LeftEnemies);
		Assert.Equal(1, shielded.m_Health);
		Assert.Single(enemies.m_LeftEnemies);
		enemies.HandleHit(enemies.m_LeftEnemies);
		Assert.Empty(enemies.m_LeftEnemies);
		// The first hit kills the plain enemy and wounds the shielded one; the second hit kills
		// it, making two kills.
		Assert.Equal(2, Object.FindObjectOfType<GameProcessController>().m_EnemyKilled);
	}

	[Fact]
	public void A_move_is_good_unless_the_other_side_has_an_enemy_in_the_strike_zone_and_left_is_preferred()
	{
		var enemies = Spawner(0);
		Spawn(enemies, Position.Left, Position.Right);
		Assert.True(enemies.IsMovementGood(Position.Right));
		Assert.Equal(Position.Left, enemies.GetCorrectMove());
		enemies.m_RightEnemies[0].m_RoundsAlive = 2;
		Assert.False(enemies.IsMovementGood(Position.Left));
		Assert.True(enemies.IsMovementGood(Position.Right));
		Assert.Equal(Position.Right, enemies.GetCorrectMove());
		// With both sides in the zone, neither move is good, yet Right is still returned.
		enemies.m_LeftEnemies[0].m_RoundsAlive = 2;
		Assert.False(enemies.IsMovementGood(Position.Right));
		Assert.Equal(Position.Right, enemies.GetCorrectMove());
	}

	[Fact]
	public void Game_over_offers_coins_first_then_a_loaded_video_else_a_locked_continue()
	{
		var gpc = Phone.Start();
		void Offers(string continueButton)
		{
			gpc.m_UIController.GoToGameOver();
			foreach (var button in new[] { "ContinueCoins", "ContinueVideo", "ContinueDisabled", "ContinueUnlocked" })
			{
				Assert.Equal(button == continueButton, Phone.Shows(button));
			}
		}
		// 100 coins is the least that offers the coin continue; at 99 the video is offered
		// instead.
		Game.m_CoinsNum = 100;
		Offers("ContinueCoins");
		Game.m_CoinsNum = 99;
		Offers("ContinueVideo");
		// A video closed unwatched leaves the continue disabled; with no video loaded, the locked
		// continue is offered.
		AdNetwork.s_RewardedWatched = false;
		Phone.Tap("ContinueVideo");
		Assert.True(Phone.Shows("ContinueDisabled"));
		AdNetwork.s_RewardedLoaded = false;
		Offers("ContinueDisabled");
	}

	[Fact]
	public void A_first_start_has_music_and_sound_on()
	{
		Phone.Start();
		Phone.Tap("Settings");
		Assert.True(Phone.Shows("MusicChecked"));
		Assert.True(Phone.Shows("SoundChecked"));
		var sound = Object.FindObjectOfType<SoundManager>();
		Assert.False(sound.m_MusicSource.mute || sound.m_SoundSource.mute);
	}
}
