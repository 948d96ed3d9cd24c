using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// A check box: a tap flips m_Checked and raises m_OnToggle; setting m_Checked from code raises nothing.
/// </summary>
public class UIToggle : MonoBehaviour, IPointerClickHandler
{
	public bool m_Checked;
	public GameObject m_CheckMark;
	public UnityAction<bool> m_OnToggle;

	void Update()
	{
		m_CheckMark.SetActive(m_Checked);
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		m_Checked = !m_Checked;
		if (m_OnToggle != null)
		{
			m_OnToggle(m_Checked);
		}
	}
}
