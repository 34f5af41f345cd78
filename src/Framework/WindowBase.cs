using UnityEngine;

/// <summary>
/// Base of the window container, the windows and their elements: gives them the shared services
/// under the names the windows use.
/// </summary>
public abstract class WindowBase : MonoBehaviour
{
    protected WindowsManager WindowsManager { get { return _.WindowsManager; } }
    protected Initializer Initializer { get { return _.Initializer; } }
    protected BRARIMEX.Platform Platform { get { return _.Platform; } }
    protected TimerUpdater Timer { get { return _.Timer; } }
    protected GameModel Model { get { return _.Model; } }
    protected Service Service { get { return _.Service; } }
    protected BuildData BuildParams { get { return _.BuildParams; } }

    public T GetSystem<T>() where T : AGameSystem
    {
        return _.GetSystem<T>();
    }

    public string GetLockit(string key)
    {
        return _.GetSystem<LockitSystem>().GetLockit(key);
    }

    /// <summary>
    /// Finds a descendant (inactive ones too) by name; the window's own object when the name is
    /// its own. Logs a warning when nothing has that name and warnIfMissing is set.
    /// </summary>
    public GameObject GetElementByName(string name, bool warnIfMissing = true)
    {
        return gameObject.GetElementByName(name, true, warnIfMissing);
    }

    public T GetElementByName<T>(string name, bool warnIfMissing = true) where T : Component
    {
        GameObject found = GetElementByName(name, warnIfMissing);
        return found == null ? null : found.GetComponent<T>();
    }

    public UnityEngine.UI.Text GetText(string name, bool warnIfMissing = true)
    {
        return gameObject.GetText(name, warnIfMissing);
    }

    /// <summary>
    /// Gives the texts and images of the target (and of its descendants when asked) another
    /// material, or their default one for null.
    /// </summary>
    public void SetMaterial(GameObject target, Material material = null, bool withChildren = false)
    {
        UnityEngine.UI.Graphic[] graphics = withChildren
            ? target.GetComponentsInChildren<UnityEngine.UI.Graphic>(true)
            : target.GetComponents<UnityEngine.UI.Graphic>();
        foreach (UnityEngine.UI.Graphic graphic in graphics)
        {
            graphic.material = material;
        }
    }

    /// <summary>
    /// A text in the view holds its lockit key; this replaces every such key with its text. A key
    /// that has no text stays as it is.
    /// </summary>
    public void SetLockits()
    {
        foreach (UnityEngine.UI.Text text in GetComponentsInChildren<UnityEngine.UI.Text>(true))
        {
            if (!string.IsNullOrEmpty(text.text))
            {
                text.text = GetLockit(text.text);
            }
        }
    }
}
