/*
 * Gathers tuning values set in the Inspector, grouped by the controller that reads them through
 * m_Balance.
 */
using UnityEngine;

public class GameBalance : MonoBehaviour
{
	[Header("GameProcessController")]
	public bool m_ShowFPS;
	public float m_MaxTimeInProgressBar = 7;
	public int m_GamesBeforeAd = 3;
	public int m_GamesBeforeRewardedAd = 5;
	public int m_ContinuePrice = 100;
    public int m_BonusCoinsOnRemoveAds = 200;
	public int m_EnemiesBeforeCoin = 10;
    public float m_DelayBeforeGameOver = 2f;

	[Header("EnemiesController")]
	public float m_MaxTwoHealthEnemyChance = 0.5f;
	/// <summary>
	/// Starting shielded-spawn chance; EnemiesController.Reset copies it, then raises the copy
	/// toward the maximum during play.
	/// </summary>
	public float m_TwoHealthEnemyChance = 0.1f;
	public float m_TwoHealthEnemyChanceInc = 0.05f;
	public float m_TimeBonusOnEnemyKill = 0.5f;

	[Header("Time decrease")]
	public float m_TimeDecreaseMultiplicatorMin = 1;
	public float m_TimeDecreaseMultiplicatorMax = 2;
	public float m_TimeDecreaseMultiplicatorIncrease = 0.1f;
	public float m_SpeedUpChance = 0.5f;
	public int m_EnemiesBeforeSpeedUp = 20;

	[Header("Coin")]
	public int m_CoinValue = 1;

	[Header("Bonuses")]
	public int m_EnemiesBeforeBonus = 30;
	public float m_AutoFightBonusTime = 5;

}
