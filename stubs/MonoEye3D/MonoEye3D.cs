// Stand-in for a display-effect component; only the field the scripts set.
using UnityEngine;

public class MonoEye3D : MonoBehaviour
{
	public bool shadow;
}
