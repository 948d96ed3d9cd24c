/*
 * Drifts a death puff by (m_XDelta, m_YDelta) from where Enemy.Kill placed it over m_RemoveTime
 * seconds, then destroys it as the move ends.
 */
using DG.Tweening;
using UnityEngine;

public class EnemyDeathPuff : MonoBehaviour {
    public float m_RemoveTime = 0.5f;
    public float m_YDelta = 10f;
    public float m_XDelta = 10f;

	// Use this for initialization
	void Start ()
	{
        var pos = (Vector2)transform.position;
        pos += new Vector2(m_XDelta, m_YDelta);
        transform.DOLocalMove(pos, m_RemoveTime);
        Invoke("RemovePuff", m_RemoveTime);
	}

    void RemovePuff()
    {
        Destroy(gameObject);
    }
}
