using UnityEngine;

/// <summary>
/// Places a copy of another view under this object when it wakes, so one view can be reused
/// inside many windows.
/// </summary>
public class InjectPrefab : MonoBehaviour
{
    public GameObject prefab;

    private GameObject instance;

    public GameObject injectedInstance
    {
        get
        {
            if (instance == null)
            {
                Inject();
            }
            return instance;
        }
    }

    private void Awake()
    {
        if (instance == null)
        {
            Inject();
        }
    }

    private void Inject()
    {
        instance = Instantiate(prefab, transform);
        instance.name = prefab.name;
    }

    public T GetComponentFromInstance<T>() where T : Component
    {
        return injectedInstance.GetComponentInChildren<T>(true);
    }
}
