using UnityEngine;

/// <summary>
/// Loading indicator. Only the child "Loading" is shown and hidden, so this object stays active and
/// GameObject.Find("Indicator") keeps finding it.
/// </summary>
public class Indicator : MonoBehaviour {

	private GameObject m_goLoading;

	private GameObject GetLoading()
	{
		// Looked up once. Transform.Find also sees the child while it is hidden.
		if (m_goLoading == null) {
			Transform trLoading = transform.Find("Loading");
			if (trLoading != null) {
				m_goLoading = trLoading.gameObject;
			}
		}
		return m_goLoading;
	}

	public void On()
	{
		GameObject goLoading = GetLoading();
		if (goLoading != null) {
			goLoading.SetActive(true);
		}
	}

	public void Off()
	{
		GameObject goLoading = GetLoading();
		if (goLoading != null) {
			goLoading.SetActive(false);
		}
	}
}
