/*
 * Switches the two hand objects as a pair: DisableHands and HideHands both hide both hands, and
 * each ShowOnly method shows just its own side.
 */
using UnityEngine;

/// <summary>
/// The tutorial's pointing hands, one for each side.
/// </summary>
public class TutorialHands : MonoBehaviour
{
	public GameObject m_LeftHand;
	public GameObject m_RightHand;

	public void DisableHands()
	{
		ShowHands(false, false);
	}

	public void ShowOnlyLeft()
	{
		ShowHands(true, false);
	}

	public void ShowOnlyRight()
	{
		ShowHands(false, true);
	}

	public void HideHands()
	{
		ShowHands(false, false);
	}

	/// <summary>
	/// Both hands are set on every call, so showing one side also hides the other.
	/// </summary>
	void ShowHands(bool left, bool right)
	{
		m_LeftHand.SetActive(left);
		m_RightHand.SetActive(right);
	}
}
