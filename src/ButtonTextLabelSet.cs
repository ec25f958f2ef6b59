using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button of the error popup: a text label over one of several bases. It may be set up while its
/// object is still inactive (before Awake), so the children are looked up on first use.
/// </summary>
public class ButtonTextLabelSet : MonoBehaviour{

	public enum E_BASE_TYPE{
		POSITIVE = 0,
		NEGATIVE,
		NUM,
	};

	private bool m_bInit = false;
	private Text m_txtLabel;
	private GameObject[] m_goBases;
	/// <summary>
	/// Indexed by E_BASE_TYPE, so the order must match the enum.
	/// </summary>
	private	string[] strBase = {
		"BasePositive",
		"BaseNegative",
	};

	void Awake(){
		Init();
	}

	void Init()
	{
		if(m_bInit){
			return;
		}
		m_bInit = true;

		Transform trLabel = transform.Find("Label");
		if(trLabel != null){
			m_txtLabel = trLabel.gameObject.GetComponent<Text>();
		}

		m_goBases = new GameObject[strBase.Length];
		for(int i=0;i<strBase.Length;i++){
			Transform trBase = transform.Find( strBase[i] );
			if(trBase == null){
				continue;
			}
			m_goBases[ i ] = trBase.gameObject;
		}
	}

	public void SetLabel( string label )
	{
		Init();
		if(m_txtLabel == null){
			return;
		}
		m_txtLabel.text = label;
	}

	/// <summary>
	/// Shows the base of the type and hides the others.
	/// </summary>
	public void SetBase( E_BASE_TYPE type )
	{
		Init();
		for(int i=0;i<m_goBases.Length;i++){
			if(m_goBases[i] == null){
				continue;
			}
			m_goBases[i].SetActive( i == (int)type );
		}
	}
}
