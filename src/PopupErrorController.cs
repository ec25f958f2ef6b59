using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Error popup controller: a title, a sentence and one of several button sets. Its object starts
/// inactive and may be set up before its Awake has run, so the children are looked up on first use.
/// </summary>
public class PopupErrorController : MonoBehaviour{

	public enum E_BTN_SET_TYPE{
		OK = 0,
		OK_CANCEL,
		NUM,
	};

	private bool m_bInit = false;
	private Text m_txtTitle;
	private Text m_txtSentence;
	private GameObject[] m_goButtonSets;
	private ButtonTextLabelSet[][] m_btnLabels;

	/// <summary>
	/// Indexed by E_BTN_SET_TYPE, so the order must match the enum.
	/// </summary>
	private	string[] strButtonSet = {
		"ButtonSetOK",
		"ButtonSetOKCancel",
	};

	/// <summary>
	/// Buttons inside a set, in the order of the label and base arrays. A set holds as many as it
	/// needs.
	/// </summary>
	private	string[] strButton = {
		"Button1",
		"Button2",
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

		Transform trTitle = transform.Find("Title");
		if(trTitle != null){
			m_txtTitle = trTitle.gameObject.GetComponent<Text>();
		}
		Transform trSentence = transform.Find("Sentence");
		if(trSentence != null){
			m_txtSentence = trSentence.gameObject.GetComponent<Text>();
		}

		m_goButtonSets = new GameObject[strButtonSet.Length];
		m_btnLabels = new ButtonTextLabelSet[strButtonSet.Length][];
		for(int i=0;i<strButtonSet.Length;i++){
			m_btnLabels[ i ] = new ButtonTextLabelSet[strButton.Length];
			Transform trButtonSet = transform.Find( strButtonSet[i] );
			if(trButtonSet == null){
				continue;
			}
			m_goButtonSets[ i ] = trButtonSet.gameObject;

			for(int j=0;j<strButton.Length;j++){
				Transform trButton = trButtonSet.Find( strButton[j] );
				if(trButton == null){
					continue;
				}
				m_btnLabels[ i ][ j ] = trButton.gameObject.GetComponent<ButtonTextLabelSet>();
			}
		}
	}

	public void SetTitle( string title )
	{
		Init();
		if(m_txtTitle == null){
			return;
		}
		m_txtTitle.text = title;
	}

	public void SetSentence( string sentence )
	{
		Init();
		if(m_txtSentence == null){
			return;
		}
		m_txtSentence.text = sentence;
	}

	/// <summary>
	/// Shows the button set of the type and hides the others.
	/// </summary>
	public void SetType( E_BTN_SET_TYPE type )
	{
		Init();
		for(int i=0;i<m_goButtonSets.Length;i++){
			if(m_goButtonSets[i] == null){
				continue;
			}
			m_goButtonSets[i].SetActive( i == (int)type );
		}
	}

	/// <summary>
	/// Labels the buttons of the set in order. The array comes from the inspector, so it may be
	/// null or of another length: missing entries leave their buttons as they are.
	/// </summary>
	public void SetButtonText( E_BTN_SET_TYPE type, string[] labels )
	{
		ButtonTextLabelSet[] buttons = GetButtons( type );
		if(buttons == null || labels == null){
			return;
		}
		for(int i=0;i<buttons.Length && i<labels.Length;i++){
			if(buttons[i] == null){
				continue;
			}
			buttons[i].SetLabel( labels[i] );
		}
	}

	/// <summary>
	/// Sets the bases of the buttons of the set in order, with the same rules as SetButtonText.
	/// </summary>
	public void SetButtonBase( E_BTN_SET_TYPE type, ButtonTextLabelSet.E_BASE_TYPE[] bases )
	{
		ButtonTextLabelSet[] buttons = GetButtons( type );
		if(buttons == null || bases == null){
			return;
		}
		for(int i=0;i<buttons.Length && i<bases.Length;i++){
			if(buttons[i] == null){
				continue;
			}
			buttons[i].SetBase( bases[i] );
		}
	}

	private ButtonTextLabelSet[] GetButtons( E_BTN_SET_TYPE type )
	{
		Init();
		if(type < 0 || type >= E_BTN_SET_TYPE.NUM){
			return null;
		}
		return m_btnLabels[ (int)type ];
	}
}
