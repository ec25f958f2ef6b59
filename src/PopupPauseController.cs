/*
 * Finds the pause popup's Resume, Title and Help buttons under the Button child once in Awake and
 * hands them out by E_BTN_TYPE, whose order matches strBtnNormal.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Security.Cryptography;

public class PopupPauseController : MonoBehaviour{
	
	public enum E_BTN_TYPE{
		RESUME = 0,
		TITLE,
		HELP,
		NUM,
	};

	private ButtonNormalSet[] m_btnNormals;
	private	string[] strBtnNormal = {
		"Resume",
		"Title",
		"Help",
	};

	// Use this for initialization
	void Awake(){
		InitButtonNormal();
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void InitButtonNormal()
	{
		Transform trButtonArea = transform.Find("Button");
		// A destroyed or missing Transform converts to false, so without a Button child no array
		// is built at all.
		if( trButtonArea) {		
			m_btnNormals = new ButtonNormalSet[strBtnNormal.Length];
			for(int i=0;i<strBtnNormal.Length;i++){
				Transform trButtonNormal = trButtonArea.Find( strBtnNormal[i] );
				// A missing child or component leaves a null slot rather than stopping the loop.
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
	}

	public ButtonNormalSet GetButtonNormal( E_BTN_TYPE type )
	{
		ButtonNormalSet ret = null;
		ret = m_btnNormals[ (int)type ];
		return ret;
	}
	
}
