using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// In-game pause button. A release over it plays the button sound and runs the execution, unless
/// input is off or the game is in its start pause (GameManager.systemPause).
/// </summary>
public class ButtonPause : ButtonNormalSet{

	bool isInputEnable = true;
	private GameManager m_gameManager;

	public void SetGameManager( GameManager gameManager ){
		m_gameManager = gameManager;
	}

	/// <summary>
	/// 入力の有効/無効. Input starts enabled.
	/// </summary>
	public void SetInputEnable( bool enable ){
		isInputEnable = enable;
	}

	public override void OnPointerUp(PointerEventData eventData){
		if(!isInputEnable){
			return;
		}
		// ゲーム開始ポーズ中は無効
		if(m_gameManager != null && m_gameManager.systemPause){
			return;
		}
		base.OnPointerUp(eventData);
	}
}
