using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Contact popup controller. Its buttons are looked up once in Awake, by child name under
/// "ButtonPanel".
/// </summary>
public class PopupContactController : MonoBehaviour{
	
	public enum E_BTN_TYPE{
		BACK = 0,
		OK,
		NUM,
	};

	private ButtonNormalSet[] m_btnNormals;
	/// <summary>
	/// Indexed by E_BTN_TYPE, so the order must match the enum and the length must equal NUM.
	/// </summary>
	private	string[] strBtnNormal = {
		"Back",
		"OK",
	};

	// Use this for initialization
	void Awake(){
		InitButtonNormal();
	}
	
	void InitButtonNormal()
	{
		m_btnNormals = new ButtonNormalSet[strBtnNormal.Length];

		Transform trButtonArea = transform.Find("ButtonPanel");
		if(trButtonArea == null){
			return;
		}
		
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
	/// Returns null for a button whose child object or ButtonNormalSet component was not found.
	/// </summary>
	public ButtonNormalSet GetButtonNormal( E_BTN_TYPE type )
	{
		ButtonNormalSet ret = null;
		ret = m_btnNormals[ (int)type ];
		return ret;
	}
	
}
