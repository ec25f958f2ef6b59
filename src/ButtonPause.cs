using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// In-game pause button. A release over it plays the button sound and runs the execution, unless
/// input is off or the game is in its start pause (GameManager.systemPause).
/// </summary>
public class ButtonPause : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler{

	bool isMouseOver = false;
	bool isInputEnable = true;
	private GameManager m_gameManager;

	// ボタンが押されたときに呼ぶデリゲート
	public delegate void ButtonExecution();
	private ButtonExecution m_ButtonExecution;

	public void SetGameManager( GameManager gameManager ){
		m_gameManager = gameManager;
	}

	/// <summary>
	/// 入力の有効/無効. Input starts enabled.
	/// </summary>
	public void SetInputEnable( bool enable ){
		isInputEnable = enable;
	}

	public void OnPointerEnter(PointerEventData eventData){
		isMouseOver = true;
	}

	public void OnPointerExit(PointerEventData eventData){
		isMouseOver = false;
	}

	public void OnPointerDown(PointerEventData eventData){
	}

	public void OnPointerUp(PointerEventData eventData){
		if(!isMouseOver || !isInputEnable){
			return;
		}
		// ゲーム開始ポーズ中は無効
		if(m_gameManager != null && m_gameManager.systemPause){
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
