/*
 * Shrinks the object uniformly to m_ScaleFactor while a pointer is pressed on it, and sets unit
 * scale on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
 
public class ScaleOnClick: MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
		public float m_ScaleFactor = 0.9f;

		public void OnPointerDown(PointerEventData eventData){
	        transform.localScale = Vector3.one * m_ScaleFactor;
	    }

	    public void OnPointerUp(PointerEventData eventData){
	        transform.localScale = Vector3.one;
	    }
}
