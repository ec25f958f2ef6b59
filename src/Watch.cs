/*
 * Shows the current local time on six digit displays, with hours, minutes and seconds each split
 * into tens and units. Awake finds the displays and Update sets them every frame.
 */
using UnityEngine;
using UnityEngine.UI;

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
		// Each named child must exist and carry a WatchNumber; if FindChild returns null, this
		// line throws.
		h10 = transform.FindChild("h10").GetComponent<WatchNumber>();
		h1 = transform.FindChild("h1").GetComponent<WatchNumber>();
		m10 = transform.FindChild("m10").GetComponent<WatchNumber>();
		m1 = transform.FindChild("m1").GetComponent<WatchNumber>();
		s10 = transform.FindChild("s10").GetComponent<WatchNumber>();
		s1 = transform.FindChild("s1").GetComponent<WatchNumber>();
	}

	void Update()
	{
		// All digits come from one reading of the clock. For 13:07:45 the digits are 1,3,0,7,4,5.
		System.DateTime now = System.DateTime.Now;
		h10.SetValue(now.Hour / 10);
		h1.SetValue(now.Hour % 10);
		m10.SetValue(now.Minute / 10);
		m1.SetValue(now.Minute % 10);
		s10.SetValue(now.Second / 10);
		s1.SetValue(now.Second % 10);
	}
}
