/*
 * Spins its object about its local Y axis at speed degrees per second.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// タイトルに付けられるスクリプト：グルングルン回転
/// </summary>
public class ActRotatorExample : MonoBehaviour {
	[Range(1f, 100f)]
	public float speed = 5f;

	void Update () {
		transform.Rotate(0f, speed * Time.deltaTime , 0f) ;
	}
}
