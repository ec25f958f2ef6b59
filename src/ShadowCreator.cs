/*
 * Gives objects in this hierarchy a drop shadow. It clones the whole hierarchy, removes the
 * gameplay components from the clone, and moves each cloned node under the original node of the
 * same name, offset SHADOW_DISTANCE right and down. Each moved node is renamed "shadow" and gets a
 * Shadow component, which follows its parent's alpha, and a MonoEye3D flagged as a shadow.
 */
using UnityEngine;

public class ShadowCreator : MonoBehaviour {
    const float SHADOW_DISTANCE = 4.0f;

    // Use this for initialization
    void Start () {
        GameObject shadowRoot = (GameObject)Instantiate(gameObject);
        Destroy(shadowRoot.GetComponent<ShadowCreator>());
        Destroy(shadowRoot.GetComponent<PlayerControl>());
        Destroy(shadowRoot.GetComponent<GimmickControl>());
        Destroy(shadowRoot.GetComponent<TimeStopItem>());
        attachShadow(shadowRoot, transform);
        // Destroying the leftover clone root does not take the moved nodes with it, because they
        // are no longer its descendants.
        Destroy(shadowRoot);
    }

    void attachShadow(GameObject shadowObjRoot, Transform parent)
    {
        foreach(Transform child in parent)
        {
            attachShadow(shadowObjRoot, child);
        }
        Transform dstChild = FindDeep(shadowObjRoot.transform, parent.gameObject.name);
        if(dstChild != null)
        {
            dstChild.SetParent(parent);
            dstChild.localScale = Vector3.one;
            dstChild.localPosition = new Vector3(SHADOW_DISTANCE, -SHADOW_DISTANCE, 0.0f);
            dstChild.name = "shadow";
            dstChild.gameObject.AddComponent<Shadow>();
            dstChild.gameObject.AddComponent<MonoEye3D>();
            dstChild.gameObject.GetComponent<MonoEye3D>().shadow = true;
        }
    }

    Transform FindDeep(Transform trans, string name)
    {
        if(trans.name == name) { return trans; }
        foreach(Transform child in trans)
        {
            return FindDeep(child, name);
        }
        return null;
    }
}
