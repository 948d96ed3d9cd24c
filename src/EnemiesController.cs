/*
 * Runs the enemy side of each round: it spawns at most one enemy per round on the left or right,
 * moves every enemy through three stage positions, applies the player's strikes and starts game
 * over when a stage-2 enemy goes unhit. Reset must run before the first round because it loads the
 * shielded-spawn chance from the balance. Each round, OnBeforeNewRound spawns, then moves all
 * enemies and clears their hit flags. Between rounds, OnMovePlayer lands hits on the player's
 * side. m_SkipSpawnRounds and m_EnemySpawned carry spawn pacing across rounds and both sides.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EnemiesController : MonoBehaviour
{
	public List<Enemy> m_RightEnemies = new List<Enemy>();
	public List<Enemy> m_LeftEnemies = new List<Enemy>();
	public List<Enemy> m_TotalEnemies = new List<Enemy>();

	public float m_AppearanceTime; // duration of show animation
	/// <summary>
	/// Set to health minus one after each spawn, so a two-health enemy blocks the next round's
	/// spawn whichever side that round picks; each skipped round counts it down by one.
	/// </summary>
	public int m_SkipSpawnRounds; // skip those rounds skip if enemy spawn 2 health enemy
	public int m_EnemySpawned; // counter of spawned enemies 

	GameProcessController m_GameProcessController;
	float m_TwoHealthEnemyChance;

	void Awake()
	{
		m_GameProcessController = FindObjectOfType<GameProcessController>();
	}

	public void Reset()
	{
		m_TwoHealthEnemyChance = m_GameProcessController.m_Balance.m_TwoHealthEnemyChance;
		m_SkipSpawnRounds = 0;
		m_EnemySpawned = 0;
		foreach (var enemy in m_LeftEnemies)
		{
			Destroy(enemy.gameObject);
		}
		foreach (var enemy in m_RightEnemies)
		{
			Destroy(enemy.gameObject);
		}
		m_RightEnemies.Clear();
		m_LeftEnemies.Clear();
	}

	/// <summary>
	/// Sums health rather than counting enemies, so a shielded enemy fills two of a side's three
	/// slots.
	/// </summary>
	public int CountHealth(List<Enemy> enemies )
	{
		var health = 0;
		foreach (var enemy in enemies)
		{
			health += enemy.m_Health;
		}
		return health;
	}

	public void OnBeforeNewRound(Position position = Position.Undefined, bool skipMovement = false)
	{
		// && binds tighter than ||, so Left always takes this branch, Right always takes the else
		// branch, and Undefined is a coin flip.
		if (UnityEngine.Random.value > 0.5f && position == Position.Undefined || position == Position.Left)
		{
			if (m_SkipSpawnRounds > 0)
			{
				m_SkipSpawnRounds--;
			}
			else if (CountHealth(m_LeftEnemies) < 3)
			{
				// Reached only with no skip pending and the side's health total below 3; one
				// shielded enemy (2) still leaves room, but shielded plus plain (3) does not.
				m_EnemySpawned++;
                var enemy = Instantiate(m_GameProcessController.m_EnemyPrefab);
				// Only every third spawn can be shielded, and only on the left branch; the chance
				// rises and is capped before the roll.
				if (m_EnemySpawned % 3 == 0)
				{
					// With the balance defaults 0.1 and 0.05, the 3rd spawn rolls at 0.15 and the
					// 6th at 0.2, if both land on the left, until the 0.5 cap.
					m_TwoHealthEnemyChance += m_GameProcessController.m_Balance.m_TwoHealthEnemyChanceInc;
					if (m_TwoHealthEnemyChance > m_GameProcessController.m_Balance.m_MaxTwoHealthEnemyChance)
					{
						m_TwoHealthEnemyChance = m_GameProcessController.m_Balance.m_MaxTwoHealthEnemyChance;
					}
					if (UnityEngine.Random.value < m_TwoHealthEnemyChance)
					{
						enemy.m_Health = 2;
					}
				}

				// Every m_EnemiesBeforeBonus-th spawn overall gets a bonus parented to the enemy,
				// so the bonus moves and hides with it.
				if (m_EnemySpawned % m_GameProcessController.m_Balance.m_EnemiesBeforeBonus == 0)
				{
					var bonus = Instantiate(m_GameProcessController.m_Bonus, enemy.transform);
					bonus.transform.position = enemy.m_BonusSpawnPoint.position;
					enemy.m_Bonus = bonus;
				}
				enemy.transform.position = m_GameProcessController.m_EnemyLeftPosition0.position;
				m_LeftEnemies.Add(enemy);
				m_SkipSpawnRounds = enemy.m_Health - 1;
				m_TotalEnemies.Add(enemy);
			}
			else
			{
				Debug.Log("=== should be game over");
			}
		}
		else
		{
			if (m_SkipSpawnRounds > 0)
			{
				m_SkipSpawnRounds--;
			}
			else if (CountHealth(m_RightEnemies) < 3)
			{
				m_EnemySpawned++;
				var enemy = Instantiate(m_GameProcessController.m_EnemyPrefab);
				if (m_EnemySpawned % m_GameProcessController.m_Balance.m_EnemiesBeforeBonus == 0)
				{
					var bonus = Instantiate(m_GameProcessController.m_Bonus, enemy.transform);
					bonus.transform.position = enemy.m_BonusSpawnPoint.position;
					enemy.m_Bonus = bonus;
				}
				enemy.transform.position = m_GameProcessController.m_EnemyRightPosition0.position;
				var localScale = enemy.transform.localScale;
				// Mirrors right-side enemies; Enemy.Kill reads this negative x scale to mirror the
				// death puff.
				localScale.x *= -1;
                enemy.transform.localScale = localScale;
				m_RightEnemies.Add(enemy);

				m_SkipSpawnRounds = enemy.m_Health - 1;

				m_TotalEnemies.Add(enemy);
			}
			else
			{
				Debug.Log("=== should be game over");
			}
		}
		if (!skipMovement)
		{
			MoveAllEnemies();
			ResetEnemiesFlags();
		}
	}

	public void ResetEnemiesFlags()
	{
		foreach (var enemy in m_RightEnemies)
		{
			enemy.m_GotHitOnLastRound = false;
		}
		foreach (var enemy in m_LeftEnemies)
		{
			enemy.m_GotHitOnLastRound = false;
		}
	}

	public void MoveEnemies(List<Enemy> enemies, Position pos)
	{
		var leftPositions = new Transform[]
		{
			m_GameProcessController.m_EnemyLeftPosition1,
			m_GameProcessController.m_EnemyLeftPosition2,
			m_GameProcessController.m_EnemyLeftPosition3,
		};
		var rightPositions = new Transform[]
		{
			m_GameProcessController.m_EnemyRightPosition1,
			m_GameProcessController.m_EnemyRightPosition2,
			m_GameProcessController.m_EnemyRightPosition3,
		};
		var positions = pos == Position.Left ? leftPositions : rightPositions;
		foreach (var en in enemies)
		{
			// m_RoundsAlive is the stage: 0 just spawned, 1 approaching, 2 in striking range where
			// HandleHit reaches it.
			if (en.m_RoundsAlive == 0)
			{
				en.transform.DOMove(positions[0].position, m_AppearanceTime);
				en.m_RoundsAlive++;
				continue;
			}
			if (en.m_RoundsAlive == 1)
			{
                en.transform.DOMove(positions[1].position, m_AppearanceTime).OnComplete(() =>
				{
                    en.m_Shield.GetComponent<SpriteRenderer>().sortingLayerName = "Player";
				});
				en.m_RoundsAlive++;
				// One-health enemies start their wind-up on arrival; shielded ones only after
				// losing the shield.
				if (en.m_Health == 1)
				{
					en.PrepareToAttackMotion();
				}
				continue;
			}
			// A shielded enemy that lost its shield last round waits at stage 2 one more round
			// instead of attacking.
			if (en.m_RoundsAlive == 2 && en.m_GotHitOnLastRound)
			{
				en.PrepareToAttackMotion();
				continue;
			}

			// Any other enemy attacks: game over starts, controls are disabled, and OnPlayerKilled
			// runs when the lunge to the player's side ends.
			m_GameProcessController.m_SoundManager.SwordSwish();

            // kill!!!
			en.m_RoundsAlive++;
			m_GameProcessController.GameOver();
			en.AttackMotion();

			var tween = m_GameProcessController.m_Player.m_CurrentPosition == Position.Left ?
				en.transform.DOMove(leftPositions[2].position, m_GameProcessController.m_Player.m_AttackTime)
				: en.transform.DOMove(rightPositions[2].position, m_GameProcessController.m_Player.m_AttackTime);
			m_GameProcessController.DisableControls();
			tween.OnComplete(() => {
				en.StandMotion();
				m_GameProcessController.OnPlayerKilled(en);
			});
            Debug.Log("GAME OVER. Enemy kill the player");
		}
	}

	public void MoveAllEnemies()
	{
		MoveEnemies(m_LeftEnemies, Position.Left);
		MoveEnemies(m_RightEnemies, Position.Right);
	}

	public void OnMovePlayer()
	{
		var player = m_GameProcessController.m_Player;
		if (player.m_CurrentPosition == Position.Left)
		{
			HandleHit(m_LeftEnemies);
		}
		else
		{
			HandleHit(m_RightEnemies);
		}
	}

	/// <summary>
	/// Only enemies at m_RoundsAlive 2 can be struck; each of them takes the hit.
	/// </summary>
	public void HandleHit(List<Enemy> enemies)
	{
		for (int i = 0; i < enemies.Count; i++)
		{
			var enemy = enemies[i];
			if (enemy.m_RoundsAlive == 2)
			{
				enemy.m_Health--;
				enemy.m_GotHitOnLastRound = true;
				m_GameProcessController.OnEnemyHit(enemy);
				if (enemy.m_Health == 0)
				{
					// Stepping i back after RemoveAt keeps the loop from skipping the enemy that
					// shifts into slot i; OnEnemyKill runs before the enemy hides itself.
					enemies.RemoveAt(i);
					i--;
					m_GameProcessController.OnEnemyKill(enemy);
					enemy.Kill();
				}
				else
				{
					enemy.OnHit();
				}
			}
		}
	}

	/// <summary>
	/// Judges a move by the opposite side: moving Left is bad when any right enemy stands at stage
	/// 2, and vice versa.
	/// </summary>
	public bool IsMovementGood(Position position)
	{
		var result = true;
		if (position == Position.Left)
		{
			foreach (var enemy in m_RightEnemies)
			{
				if (enemy.m_RoundsAlive == 2)
				{
					result = false;
				}
			}
		}
		else
		{
			foreach (var enemy in m_LeftEnemies)
			{
				if (enemy.m_RoundsAlive == 2)
				{
					result = false;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Prefers Left and returns Right whenever Left is bad, even if Right is bad too.
	/// </summary>
	public Position GetCorrectMove()
	{
		if (IsMovementGood(Position.Left))
		{
			return Position.Left;
		}
		return Position.Right;
	}
}
