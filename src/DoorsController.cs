using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The screen transition: the doors close, onClosed is called behind them, they open, then onOpened is called.
/// Either callback may be null.
/// </summary>
public class DoorsController : MonoBehaviour
{
	public Transform m_LeftDoor;
	public Transform m_RightDoor;
	// How far each door slides out from the middle when open.
	public float m_OpenOffset = 10;
	public float m_MoveTime = 0.5f;

	public void Run(UnityAction onClosed, UnityAction onOpened)
	{
		MoveDoors(0).OnComplete(() => Open(onClosed, onOpened));
	}

	public void RunFromClosed(UnityAction onClosed, UnityAction onOpened)
	{
		m_LeftDoor.localPosition = Vector3.zero;
		m_RightDoor.localPosition = Vector3.zero;
		Open(onClosed, onOpened);
	}

	void Open(UnityAction onClosed, UnityAction onOpened)
	{
		if (onClosed != null)
		{
			onClosed();
		}
		MoveDoors(m_OpenOffset).OnComplete(() =>
		{
			if (onOpened != null)
			{
				onOpened();
			}
		});
	}

	Tweener MoveDoors(float offset)
	{
		m_LeftDoor.DOLocalMove(new Vector3(-offset, 0), m_MoveTime);
		return m_RightDoor.DOLocalMove(new Vector3(offset, 0), m_MoveTime);
	}
}
