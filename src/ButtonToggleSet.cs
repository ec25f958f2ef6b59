using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On/off switch. The child of the current state ("On" or "Off") is shown and the other hidden. A
/// release while the pointer is still over it flips the state, plays the button sound and runs
/// the execution.
/// </summary>
public class ButtonToggleSet : ButtonNormalSet{

	public enum E_SWITCH_STATUS{
		ON = 0,
		OFF,
		NUM,
	};

	private E_SWITCH_STATUS m_status = E_SWITCH_STATUS.ON;

	private GameObject[] m_goSwitches;
	/// <summary>
	/// Indexed by E_SWITCH_STATUS.
	/// </summary>
	private	string[] strSwitch = {
		"On",
		"Off",
	};

	void Awake(){
		m_goSwitches = new GameObject[strSwitch.Length];
		for(int i=0;i<strSwitch.Length;i++){
			Transform trSwitch = transform.Find( strSwitch[i] );
			if(trSwitch == null){
				continue;
			}
			m_goSwitches[ i ] = trSwitch.gameObject;
		}
	}

	/// <summary>
	/// 表示を切り替える.
	/// </summary>
	public void SetSwitch( E_SWITCH_STATUS status ){
		m_status = status;
		for(int i=0;i<m_goSwitches.Length;i++){
			if(m_goSwitches[i] == null){
				continue;
			}
			m_goSwitches[i].SetActive( i == (int)status );
		}
	}

	public override void OnPointerUp(PointerEventData eventData){
		// Releasing after the pointer has left the object does nothing.
		if(!isMouseOver){
			return;
		}

		SetSwitch( (m_status == E_SWITCH_STATUS.ON) ? E_SWITCH_STATUS.OFF : E_SWITCH_STATUS.ON );

		base.OnPointerUp(eventData);
	}
}
