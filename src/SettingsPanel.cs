using UnityEngine;

/// <summary>
/// The settings shown from the main menu; the menu's settings button activates this object.
/// </summary>
public class SettingsPanel : MonoBehaviour
{
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
