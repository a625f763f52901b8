// Stand-in for NGUI: NGUITools helpers the client calls.
using UnityEngine;

public static class NGUITools
{
    // As NGUI: turning an object on also turns on its children when all of them are off (compatibility mode).
    public static void SetActive(GameObject go, bool state) { SetActive(go, state, true); }

    public static void SetActive(GameObject go, bool state, bool compatibilityMode)
    {
        if (go == null)
        {
            return;
        }
        if (state)
        {
            Activate(go.transform, compatibilityMode);
        }
        else
        {
            go.SetActive(false);
        }
    }

    private static void Activate(Transform t, bool compatibilityMode)
    {
        t.gameObject.SetActive(true);
        if (!compatibilityMode)
        {
            return;
        }
        for (int i = 0; i < t.childCount; i++)
        {
            if (t.GetChild(i).gameObject.activeSelf)
            {
                return;
            }
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Activate(t.GetChild(i), true);
        }
    }

    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        if (parent != null)
        {
            Place(go, parent);
        }
        return go;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            Place(go, parent);
        }
        return go;
    }

    private static void Place(GameObject go, GameObject parent)
    {
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }

    public static void Destroy(Object obj)
    {
        if (obj is GameObject)
        {
            ((GameObject)obj).transform.parent = null;
        }
        Object.Destroy(obj);
    }
}
