using UnityEngine;

/// <summary>
/// Base of the components that keep one live instance (GameData, SoundManager,
/// SolbevioLoginAchievement). Instance answers the stored instance, or finds the active one in the
/// scene when none is stored or the stored one has been destroyed.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T instance;

	public static T Instance
	{
		get
		{
			// The engine's == is also true for a destroyed object, so a stale instance is found again.
			if (instance == null) {
				instance = (T)FindObjectOfType(typeof(T));

				if (instance == null) {
					Debug.LogError(typeof(T) + " is nothing");
				}
			}

			return instance;
		}
	}
}
