using System.Collections;
using UnityEngine;

/// <summary>
/// Rides on an enemy; killing that enemy turns the auto-fight on for m_AutoFightBonusTime.
/// </summary>
public class Bonus : MonoBehaviour
{
	GameProcessController m_GameProcessController;

	void Awake()
	{
		m_GameProcessController = FindObjectOfType<GameProcessController>();
	}

	public void BonusAction()
	{
		m_GameProcessController.m_AutoPlay = true;
		// The controller runs the timer: Enemy.Kill deactivates this object, which stops its own coroutines.
		m_GameProcessController.StartCoroutine(EndAutoFight(m_GameProcessController));
	}

	static IEnumerator EndAutoFight(GameProcessController controller)
	{
		yield return new WaitForSeconds(controller.m_Balance.m_AutoFightBonusTime);
		controller.m_AutoPlay = false;
	}
}
