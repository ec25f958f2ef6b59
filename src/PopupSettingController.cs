/*
 * Collects the settings popup's toggle and normal buttons from the ButtonArea child and its icon
 * buttons from the IconArea child in Awake, then hands each kind out through a getter indexed by
 * its enum. Each array follows the order of its name list, and a missing child or component leaves
 * a null slot.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PopupSettingController : MonoBehaviour{

	public enum E_TOGGLE_TYPE{
		SOUND = 0,
		NUM,
	};

	public enum E_BTN_TYPE{
		POLICY = 0,
		CONTACT,
		REVIEW,
		COPY,
		HELP,
		ACHIEVEMENT,
		NUM,
	};

	public enum E_ICON_TYPE{
		RANKING = 0,
		NUM,
	};

	private ButtonToggleSet[] m_btnToggles;
	private ButtonNormalSet[] m_btnNormals;
	private ButtonIconSet[] m_btnIcons;
	/// <summary>
	/// Toggle child names; slot 0 matches E_TOGGLE_TYPE.SOUND.
	/// </summary>
	private	string[] strBtnToggle = {
		"Sound",
		"Rec",
	};

	/// <summary>
	/// Indexed by E_BTN_TYPE, so ACHIEVEMENT at index 5 maps to the child named "Trophy".
	/// </summary>
	private	string[] strBtnNormal = {
		"Policy",
		"Contact",
		"Review",
		"Copy",
		"Help",
		"Trophy",
	};

	private	string[] strBtnIcon = {
		"Ranking",
	};

	void InitButtonAreaToggle(Transform trButtonArea)
	{
		m_btnToggles = new ButtonToggleSet[strBtnToggle.Length];
		for(int i=0;i<strBtnToggle.Length;i++){
			Transform trButtonToggle = trButtonArea.Find( strBtnToggle[i] );
			if(trButtonToggle == null){
				continue;
			}
			
			ButtonToggleSet btnToggle = trButtonToggle.gameObject.GetComponent<ButtonToggleSet>();
			if(btnToggle == null){
				continue;
			}
			
			m_btnToggles[ i ] = btnToggle;
		}
	}

	void InitButtonAreaNormal(Transform trButtonArea)
	{
		m_btnNormals = new ButtonNormalSet[strBtnNormal.Length];
		for(int i=0;i<strBtnNormal.Length;i++){
			Transform trButtonNormal = trButtonArea.Find( strBtnNormal[i] );
			if(trButtonNormal == null){
				continue;
			}
			
			ButtonNormalSet btnNormal = trButtonNormal.gameObject.GetComponent<ButtonNormalSet>();
			if(btnNormal == null){
				continue;
			}
			
			m_btnNormals[ i ] = btnNormal;
		}
	}

	/// <summary>
	/// Toggles and normal buttons share the same parent, so both arrays are filled from one
	/// ButtonArea transform.
	/// </summary>
	void InitButtonArea(Transform trButtonArea)
	{
		InitButtonAreaToggle(trButtonArea);
		InitButtonAreaNormal(trButtonArea);
	}

	void InitIconArea(Transform trIconArea)
	{
		m_btnIcons = new ButtonIconSet[strBtnIcon.Length];
		for(int i=0;i<strBtnIcon.Length;i++){
			Transform trButtonIcon = trIconArea.Find( strBtnIcon[i] );
			if(trButtonIcon == null){
				continue;
			}
			
			ButtonIconSet btnIcon = trButtonIcon.gameObject.GetComponent<ButtonIconSet>();
			if(btnIcon == null){
				continue;
			}
			
			m_btnIcons[ i ] = btnIcon;
		}
	}
	
	// Use this for initialization
	void Awake () {

		Transform trButtonArea = transform.Find("ButtonArea");
		// Each area is optional; when one is missing, its arrays are never created.
		if(trButtonArea){
			InitButtonArea( trButtonArea );
		}

		Transform trIconArea = transform.Find("IconArea");
		if(trIconArea){
			InitIconArea( trIconArea );
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public ButtonToggleSet GetButtonToggle( E_TOGGLE_TYPE type )
	{
		ButtonToggleSet ret = null;
		ret = m_btnToggles[ (int)type ];
		return ret;
	}

	public ButtonNormalSet GetButtonNormal( E_BTN_TYPE type )
	{
		ButtonNormalSet ret = null;
		ret = m_btnNormals[ (int)type ];
		return ret;
	}
	
	public ButtonIconSet GetButtonIcon( E_ICON_TYPE type )
	{
		ButtonIconSet ret = null;
		ret = m_btnIcons[ (int)type ];
		return ret;
	}
}
