using DG.Tweening;
using UnityEngine;

/// <summary>
/// While not paused, the time of day moves on and tints the sky from day to night and back.
/// </summary>
public class DayNightController : MonoBehaviour
{
	public bool m_Paused;
	public SpriteRenderer m_Sky;
	public Color m_DayColor = Color.white;
	public Color m_NightColor = new Color(0.2f, 0.2f, 0.4f);
	// Seconds from full day to full night.
	public float m_DayLength = 60;

	float m_TimeOfDay;

	void Update()
	{
		if (m_Paused)
		{
			return;
		}
		m_TimeOfDay += Time.deltaTime / m_DayLength;
		m_Sky.color = Color.Lerp(m_DayColor, m_NightColor, Mathf.PingPong(m_TimeOfDay, 1));
	}

	public void DayAnimation()
	{
		m_TimeOfDay = 0;
		m_Sky.DOColor(m_DayColor, 1f);
	}
}
