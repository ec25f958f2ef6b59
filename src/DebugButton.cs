using UnityEngine;

public class DebugButton : MonoBehaviour
{
	private GameObject debugInitButton;

	// Use this for initialization
	void Start()
	{
		// The button is found once while it is still active, because Find does not return inactive
		// objects.
		debugInitButton = GameObject.Find("DebugInitButton");
		debugInitButton.gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update()
	{
	
	}

	public void InitLocalData()
	{
		Debug.Log("Init Local Data");

		// This wipes all local data, including the stored achievement statuses.
		SolbevioLocalData.DeleteAll();
	}
}
