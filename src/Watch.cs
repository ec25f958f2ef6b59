using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows local time as six digit objects, hh:mm:ss.
/// </summary>
public class Watch : MonoBehaviour
{
	private WatchNumber h10;
	private WatchNumber h1;
	private WatchNumber m10;
	private WatchNumber m1;
	private WatchNumber s10;
	private WatchNumber s1;

	void Awake()
	{
		h10 = transform.FindChild("h10").GetComponent<WatchNumber>();
		h1 = transform.FindChild("h1").GetComponent<WatchNumber>();
		m10 = transform.FindChild("m10").GetComponent<WatchNumber>();
		m1 = transform.FindChild("m1").GetComponent<WatchNumber>();
		s10 = transform.FindChild("s10").GetComponent<WatchNumber>();
		s1 = transform.FindChild("s1").GetComponent<WatchNumber>();
	}

	void Update()
	{
		// Each digit reads DateTime.Now separately, so a second boundary between the reads can mix
		// values. For 13:07:45 the digits are 1,3,0,7,4,5.
		h10.SetValue(System.DateTime.Now.Hour / 10);
		h1.SetValue(System.DateTime.Now.Hour % 10);
		m10.SetValue(System.DateTime.Now.Minute / 10);
		m1.SetValue(System.DateTime.Now.Minute % 10);
		s10.SetValue(System.DateTime.Now.Second / 10);
		s1.SetValue(System.DateTime.Now.Second % 10);
	}
}
