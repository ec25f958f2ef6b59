using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Normal (text) button of the title and the popups. A release while the pointer is still over it plays the
/// button sound (SoundID.SE_ID.BUTTON_PUSH) and runs the execution.
/// </summary>
public class ButtonNormalSet : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler{

	protected bool isMouseOver = false;

	// ボタンが押されたときに呼ぶデリゲート
	public delegate void ButtonExecution();
	private ButtonExecution m_ButtonExecution;

	/// <summary>
	/// ポインターが重なった時
	/// </summary>
	public void OnPointerEnter(PointerEventData eventData){
		isMouseOver = true;
	}

	/// <summary>
	/// ポインターが離れた時
	/// </summary>
	public void OnPointerExit(PointerEventData eventData){
		isMouseOver = false;
	}

	/// <summary>
	/// ポインターが押された時
	/// </summary>
	public void OnPointerDown(PointerEventData eventData){
	}

	/// <summary>
	/// ポインターを離したとき.
	/// </summary>
	public virtual void OnPointerUp(PointerEventData eventData){
		// Releasing after the pointer has left the object does nothing.
		if(!isMouseOver){
			return;
		}

		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE((int)SoundID.SE_ID.BUTTON_PUSH);

		if(m_ButtonExecution == null){
			return;
		}

		m_ButtonExecution();
	}

	/// <summary>
	/// ボタンが押されたときの動作を設定する. Passing null clears it.
	/// </summary>
	public void SetButtonExecution( ButtonExecution execution ){
		m_ButtonExecution = execution;
	}
}
