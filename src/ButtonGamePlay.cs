using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// In-game move button (left or right). A push runs the execution at once, only while input is on
/// and the game is neither paused, in its start pause nor showing a hit. It plays no sound.
/// </summary>
public class ButtonGamePlay : MonoBehaviour, IPointerDownHandler{

	bool isInputEnable = false;
	private GameManager m_gameManager;

	// ボタンが押されたときに呼ぶデリゲート
	public delegate void ButtonExecution();
	private ButtonExecution m_ButtonExecution;

	public void SetGameManager( GameManager gameManager ){
		m_gameManager = gameManager;
	}

	/// <summary>
	/// 入力の有効/無効. Input starts disabled; GameManager enables it when the start pause ends.
	/// </summary>
	public void SetInputEnable( bool enable ){
		isInputEnable = enable;
	}

	/// <summary>
	/// ポインターが押された時
	/// </summary>
	public void OnPointerDown(PointerEventData eventData){
		if(!isInputEnable || m_ButtonExecution == null){
			return;
		}
		if(m_gameManager != null && (m_gameManager.pause || m_gameManager.systemPause || m_gameManager.damageFlag)){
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
