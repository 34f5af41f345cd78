using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers the windows use to find their parts by name and to add sub-windows from their views.
/// </summary>
public static class GameObjectExtensions
{
    /// <summary>
    /// Breadth first over the object and its descendants; inactive ones only when asked. Logs a
    /// warning when nothing has that name and warnIfMissing is set.
    /// </summary>
    public static GameObject GetElementByName(this GameObject root, string name, bool includeInactive = true, bool warnIfMissing = false)
    {
        Queue<Transform> queue = new Queue<Transform>();
        queue.Enqueue(root.transform);
        while (queue.Count > 0)
        {
            Transform t = queue.Dequeue();
            if (t.name == name)
            {
                return t.gameObject;
            }
            for (int i = 0; i < t.childCount; i++)
            {
                if (includeInactive || t.GetChild(i).gameObject.activeSelf)
                {
                    queue.Enqueue(t.GetChild(i));
                }
            }
        }
        if (warnIfMissing)
        {
            Debug.LogWarning(root.name + " has no element named " + name);
        }
        return null;
    }

    public static UnityEngine.UI.Text GetText(this GameObject root, string name, bool warnIfMissing = true)
    {
        GameObject found = root.GetElementByName(name, true, warnIfMissing);
        return found == null ? null : found.GetComponent<UnityEngine.UI.Text>();
    }

    public static void HideChildren(this GameObject parent)
    {
        foreach (Transform child in parent.transform)
        {
            child.gameObject.SetActive(false);
        }
    }

    public static T GetElementByName<T>(this GameObject root, string name) where T : Component
    {
        GameObject found = root.GetElementByName(name);
        return found == null ? null : found.GetComponent<T>();
    }

    /// <summary>
    /// Instantiates the view registered for the element type under this object.
    /// </summary>
    public static T AddSubWindow<T>(this GameObject parent) where T : Component
    {
        return (T) parent.AddSubWindow(typeof(T));
    }

    public static Component AddSubWindow(this GameObject parent, Type type)
    {
        GameObject instance = UnityEngine.Object.Instantiate(_.WindowsManager.GetPrefab(type), parent.transform);
        instance.name = type.Name;
        return instance.GetComponent(type);
    }

    public static void RemoveChildren(this GameObject parent)
    {
        foreach (Transform child in parent.transform)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }

    public static void IterateChildren(Transform parent, Action<Transform> action)
    {
        foreach (Transform child in parent)
        {
            action(child);
        }
    }
}
