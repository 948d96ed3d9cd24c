/*
 * Holds one enemy's health, stage and bonus, and switches its visuals between a looping stand
 * pose, a wind-up and a separate attack body as EnemiesController drives each round. Hits shrink
 * and fade the shield. A kill spawns a mirrored death puff, hides the enemy and schedules its
 * destruction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Enemy : MonoBehaviour
{
	public int m_RoundsAlive;
	public int m_Health = 1; 
	public Transform m_DeathPuffSpawnPoint;
	public Transform m_BonusSpawnPoint;
	public bool m_GotHitOnLastRound;
    public GameObject m_Shield;
    public GameObject m_AttackBody;
	public Bonus m_Bonus;

	[HideInInspector]
	public float m_TimeBonus;

	public DragonBones.UnityArmatureComponent m_Animator;

    GameProcessController m_GameProcessController;

	private void Awake()
	{
        m_GameProcessController = FindObjectOfType<GameProcessController>();
	}

	void Start()
	{
		// Read once in Start, so m_Health must already be set; EnemiesController sets it right
		// after Instantiate, giving a shielded enemy twice the time bonus.
		m_TimeBonus = m_GameProcessController.m_Balance.m_TimeBonusOnEnemyKill * m_Health;
        if (m_Health == 2)
        {
            m_Shield.SetActive(true);
        }
        else
        {
            m_Shield.SetActive(false);
        }
        StandMotion();
	}

    public void StandMotion()
    {
        m_Animator.gameObject.SetActive(true);
        m_Animator.animation.Play("animation0", -1);
        m_AttackBody.SetActive(false);
    }

    public void PrepareToAttackMotion()
    {
        StartCoroutine(_PrepareToAttackMotion());
    }

    public IEnumerator _PrepareToAttackMotion()
    {
        // Plays the wind-up once, waits frame by frame until it ends, then loops the ready pose.
        var state = m_Animator.animation.Play("animation1", 1);
        while (state.isPlaying)
        {
            yield return null;
        }
        m_Animator.animation.Play("animation2", -1);
        yield return null;
    }

    public void AttackMotion()
    {
        // Hides the animated armature and shows the static attack body; StandMotion reverses this.
        m_Animator.animation.Stop();
        m_Animator.gameObject.SetActive(false);
        m_AttackBody.SetActive(true);
    }

    public void OnHit()
    {
        m_GameProcessController.m_SoundManager.EnemyHit();
        var time = 0.3f;
        m_Shield.transform.DOScale(0.5f, time);
        var color = m_Shield.GetComponent<SpriteRenderer>().color;
        color.a = 0;
        m_Shield.GetComponent<SpriteRenderer>().DOColor(color, 1f);
    }

	public void Kill()
	{
        m_GameProcessController.m_SoundManager.EnemyHit();
        var deathPuff = Instantiate(m_GameProcessController.m_EnemyDeathPuff);
		var script = deathPuff.GetComponent<EnemyDeathPuff>();
		// Right-side enemies have negative x scale, so their puff drifts the other way, while
		// left-side ones get the puff's own scale flipped.
		if (transform.localScale.x < 0)
		{
			script.m_XDelta *= -1;
		}
		deathPuff.transform.position = transform.position;
		var localScale = deathPuff.transform.localScale;
        if (transform.localScale.x > 0)
        {
            localScale.x *= -1;
        }
        deathPuff.transform.localScale = localScale;
		Invoke("Die", 10);
		gameObject.SetActive(false);
	}

	public void Die()
	{
		Destroy(gameObject);
	}
}
