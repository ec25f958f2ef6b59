using UnityEngine;

public class Shadow : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Each frame, the shadow copies its parent's alpha as (a*0.5)^2. For example, parent 1.0
        // gives 0.25, and 0.15 gives about 0.0056.
        CanvasRenderer parentRenderer = transform.parent.gameObject.GetComponent<CanvasRenderer>();
        CanvasRenderer renderer = gameObject.GetComponent<CanvasRenderer>();
        if (renderer != null && parentRenderer != null)
        {
            float alpha = parentRenderer.GetAlpha();
            alpha *= 0.5f;      //濃さ調整
            alpha *= alpha;      //拡散調整
            renderer.SetAlpha(alpha);
        }
    }
}
