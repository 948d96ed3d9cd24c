using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the frames of the last second in m_Text while enabled.
/// </summary>
public class FPSDisplay : MonoBehaviour
{
	public Text m_Text;

	int m_Frames;
	float m_SecondStart;

	void Update()
	{
		m_Frames++;
		if (Time.time - m_SecondStart >= 1)
		{
			m_Text.text = m_Frames + " FPS";
			m_Frames = 0;
			m_SecondStart = Time.time;
		}
	}
}
