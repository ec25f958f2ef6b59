/*
 * Shows one digit by activating only child numN for a value of N; values outside 0–9 hide all ten
 * children.
 */
using UnityEngine;
using UnityEngine.UI;

public class WatchNumber : MonoBehaviour
{
	GameObject[] num = new GameObject[10];

	void Awake()
	{
		for (int i = 0; i < num.Length; i++) {
			num[i] = transform.FindChild("num" + i).gameObject;
		}
	}

	// 渡された数字だけ有効にする
	public void SetValue(int value)
	{
		for (int i = 0; i < num.Length; i++) {
			num[i].SetActive(i == value);
		}
	}
}
