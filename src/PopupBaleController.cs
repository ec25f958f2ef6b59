using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Click catcher whose release action depends on the current popup type. The action runs only if
/// the pointer is released while still over this object.
/// </summary>
public class PopupBaleController : MonoBehaviour, IPointerEnterHandler , IPointerExitHandler,IPointerDownHandler,IPointerUpHandler{

	bool isMouseOver = false;
    PopupGroupController.E_POPUP_TYPE m_typeCur;

    // ボタンが押されたときに呼ぶデリゲート
    public delegate void ButtonExecution();
    private ButtonExecution[] m_ButtonExecution;

	void Awake (){
        // Seven slots indexed by (int)E_POPUP_TYPE, so the popup type values must stay below 7.
        m_ButtonExecution = new ButtonExecution[7];
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

    /// <summary>
    /// ポインターが重なった時
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerEnter(PointerEventData eventData)
    {
		isMouseOver = true;
	}
	
	/// <summary>
    /// ポインターが離れた時
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerExit (PointerEventData eventData)
    {
		isMouseOver = false;
	}
	/// <summary>
    /// ポインターを離したとき.
    /// </summary>
    /// <param name="eventData">Event data.</param>
	public void OnPointerUp(PointerEventData eventData){

		// Releasing after the pointer has left the object does nothing, as with a normal button.
		if(!isMouseOver){
			return;
		}
		
		if(m_ButtonExecution == null){
			return;
	    }

        // If no action is set for the current type, the release is ignored.
        if(m_ButtonExecution[(int)m_typeCur] == null){
			return;
	    }

		m_ButtonExecution[(int)m_typeCur]();
	}


    /// <summary>
    /// ポインターが押された時
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData){
	}

    /// <summary>
    /// 現在のタイプを指定する.
    /// </summary>
    /// <param name="type">Type.</param>
    public void SetButtonExecutionCurrentType( PopupGroupController.E_POPUP_TYPE type ){
        // Until this is called, the enum's zero value is used.
        m_typeCur = type;
    }

    /// <summary>
    /// ボタンが押されたときの動作を設定する.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="execution">Execution.</param>
	public void SetButtonExecution( PopupGroupController.E_POPUP_TYPE type , ButtonExecution execution ){

        if( m_ButtonExecution == null ){
            return;
        }

        // Replaces any previous action for this type. Passing null clears it.
        m_ButtonExecution[ (int)type ] = execution;
    }
}
