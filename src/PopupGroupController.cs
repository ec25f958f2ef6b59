using UnityEngine;

/// <summary>
/// Holds the scene's popups and the bales (click catchers) behind them, all as direct children of
/// this object. At most one popup is open at a time.
/// </summary>
public class PopupGroupController : MonoBehaviour{

	/// <summary>
	/// Same order as the init array in PopupManager.InitPopupGroup.
	/// </summary>
	public enum E_POPUP_TYPE{
		CONTACT = 0,
		HELP,
		SETTING,
		PAUSE,
		RESULT,
		RANKING,
		NAME_ENTRY,
		NUM,
	};

	public enum E_BALE_TYPE{
		BLACK = 0,
		WHITE,
		NUM,
	};

	/// <summary>
	/// The open popup, NUM when none is open.
	/// </summary>
	public E_POPUP_TYPE type = E_POPUP_TYPE.NUM;

	private Transform[] m_trPopups;
	private Transform[] m_trBales;
	// Bale shown behind each popup, NUM for none.
	private E_BALE_TYPE[] m_typeBales;

	/// <summary>
	/// Indexed by E_POPUP_TYPE, so the order must match the enum. A scene may lack some.
	/// </summary>
	private	string[] strPopup = {
		"Contact",
		"Help",
		"Setting",
		"Pause",
		"Result",
		"Ranking",
		"NameEntry",
	};

	/// <summary>
	/// Indexed by E_BALE_TYPE.
	/// </summary>
	private	string[] strBale = {
		"BaleBlack",
		"BaleWhite",
	};

	void Awake(){
		m_trPopups = new Transform[strPopup.Length];
		for(int i=0;i<strPopup.Length;i++){
			m_trPopups[ i ] = transform.Find( strPopup[i] );
		}

		m_trBales = new Transform[strBale.Length];
		for(int i=0;i<strBale.Length;i++){
			m_trBales[ i ] = transform.Find( strBale[i] );
		}

		m_typeBales = new E_BALE_TYPE[(int)E_POPUP_TYPE.NUM];
		for(int i=0;i<m_typeBales.Length;i++){
			m_typeBales[ i ] = E_BALE_TYPE.NUM;
		}
	}

	// Use this for initialization
	void Start () {
		// The popups stay shown until every Awake has run, so their controllers find their buttons.
		// A popup that was opened before this keeps showing.
		ShowOnly( type );
	}

	/// <summary>
	/// Returns null for a popup this scene does not have.
	/// </summary>
	public Transform GetPopup( E_POPUP_TYPE type )
	{
		if(type < 0 || type >= E_POPUP_TYPE.NUM){
			return null;
		}
		return m_trPopups[ (int)type ];
	}

	/// <summary>
	/// Shows the popup and its bale and hides the others. bModal is not used.
	/// </summary>
	public void OpenPopup( E_POPUP_TYPE type, bool bModal = true )
	{
		this.type = type;
		ShowOnly( type );
	}

	/// <summary>
	/// NUM closes whichever popup is open. Closing a popup that is not open does nothing.
	/// </summary>
	public void ClosePopup( E_POPUP_TYPE type )
	{
		if(type != E_POPUP_TYPE.NUM && type != this.type){
			return;
		}
		this.type = E_POPUP_TYPE.NUM;
		ShowOnly( E_POPUP_TYPE.NUM );
	}

	public void SetBaleType( E_POPUP_TYPE popup, E_BALE_TYPE bale )
	{
		m_typeBales[ (int)popup ] = bale;
	}

	/// <summary>
	/// NUM answers the bale of the open popup. Returns null when there is none.
	/// </summary>
	public PopupBaleController GetBaleController( E_BALE_TYPE bale )
	{
		if(bale == E_BALE_TYPE.NUM){
			bale = GetBaleType( type );
		}
		if(bale < 0 || bale >= E_BALE_TYPE.NUM || m_trBales[ (int)bale ] == null){
			return null;
		}
		return m_trBales[ (int)bale ].gameObject.GetComponent<PopupBaleController>();
	}

	private E_BALE_TYPE GetBaleType( E_POPUP_TYPE popup )
	{
		if(popup < 0 || popup >= E_POPUP_TYPE.NUM){
			return E_BALE_TYPE.NUM;
		}
		return m_typeBales[ (int)popup ];
	}

	/// <summary>
	/// Shows the given popup (NUM for none) with its bale, and hides every other popup and bale.
	/// </summary>
	private void ShowOnly( E_POPUP_TYPE open )
	{
		E_BALE_TYPE openBale = GetBaleType( open );
		for(int i=0;i<m_trPopups.Length;i++){
			if(m_trPopups[i] == null){
				continue;
			}
			m_trPopups[i].gameObject.SetActive( i == (int)open );
		}
		for(int i=0;i<m_trBales.Length;i++){
			if(m_trBales[i] == null){
				continue;
			}
			m_trBales[i].gameObject.SetActive( i == (int)openBale );
		}
	}
}
