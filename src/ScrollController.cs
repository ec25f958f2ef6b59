using UnityEngine;

/// <summary>
/// Rebuilds a scroll list's content from an array of name and score pairs, creating one prefab row
/// per entry under this object.
/// </summary>
public class ScrollController : MonoBehaviour{

	public struct RankingData {
		public	string name;
		public	int	score;

		public RankingData( string _name, int _score){
			name = _name;
			score = _score;
		}
		public void Clear(){
			name = string.Empty;
			score = 0;
		}
	};

	[SerializeField]
	RectTransform	edit_prefab;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetList( ScrollController.RankingData[] list)
	{		
		// Old rows are removed first; Unity's Destroy runs at the end of the frame, so they are
		// still present during this loop.
		ClearList();

		for(int i=0;i<list.Length;i++){
			RectTransform rectTr = Instantiate( edit_prefab ) as RectTransform;
			if(rectTr == null){
				continue;
			}
			
			RankingNodeController nodeCtrl = rectTr.GetComponent<RankingNodeController>();
			if(nodeCtrl == null){
				continue;
			}
			
			// Rows get the ranks 1, 2, 3 and so on by their array position, so the list is shown
			// in the order it is passed in.
			nodeCtrl.SetNode( i + 1, list[i].name, list[i].score );
			// worldPositionStays is false, so each row keeps the prefab's local layout under the
			// content.
			rectTr.SetParent(this.transform, false);
		}
	}

	void ClearList()
	{
		foreach (Transform child in this.gameObject.transform) {
			Destroy(child.gameObject);
		}
	}
}
