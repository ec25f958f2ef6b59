/*
 * Each frame, scales its object by the screen width divided by the width of the "bg" object's
 * RectTransform, times its starting scale and partsScale.
 */
using UnityEngine;

public class BgScale : MonoBehaviour {
    public float partsScale = 1.0f;
    private Vector2 orgScale;
    private Vector2 bgSize;

    void Awake()
    {
        orgScale = new Vector2(transform.localScale.x, transform.localScale.y);
        bgSize = GameObject.Find("bg").GetComponent<RectTransform>().sizeDelta;
    }

    void Update()
    {
        // For example, a 1080-pixel-wide screen and a bg 540 wide give a scale of 2.
        float scale = Screen.width / bgSize.x;
        transform.localScale = new Vector3(orgScale.x * scale * partsScale, orgScale.y * scale * partsScale, 1.0f);
    }
}
