using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Button read by polling: push is true while the pointer is held down on it.
/// </summary>
public class ButtonPush : MonoBehaviour, IPointerDownHandler, IPointerUpHandler{

	public bool push = false;

	public void OnPointerDown(PointerEventData eventData){
		push = true;
	}

	public void OnPointerUp(PointerEventData eventData){
		push = false;
	}
}
