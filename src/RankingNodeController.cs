using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Writes one ranking row's rank, name and score into Text components assigned in the Inspector;
/// each setter does nothing when its Text is unassigned.
/// </summary>
public class RankingNodeController : MonoBehaviour{

	[SerializeField]
	Text		edit_textRank;
	[SerializeField]
	Text		edit_textName;
	[SerializeField]
	Text		edit_textScore;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetRank( int rank ){

		if(edit_textRank == null){
			return;
		}

		// The rank is printed at 24px with a 22px suffix, so 1 becomes
		// "<size=24px>1</size><size=22px>位</size>".
		edit_textRank.text = "<size=" + 24 + "px>" + rank.ToString() + "</size>" + "<size=" + 22 + "px>位</size>";
	}

	public void SetName( string name ){

		if(edit_textName == null){
			return;
		}

		edit_textName.text = name;
	}

	public void SetScore( int score ){

		if(edit_textScore == null){
			return;
		}
		
		edit_textScore.text = score.ToString();
	}
	
	/// <summary>
	/// Expects the one-based rank, as ScrollController passes i+1.
	/// </summary>
	public void SetNode( int rank, string name, int score ){
		
		SetRank(rank);
		
		SetName(name);
		
		SetScore(score);
	}
}
