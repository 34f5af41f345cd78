using UnityEngine;

namespace BrarimexCommon
{
    /// <summary>
    /// One instance of T for the whole game, found in the scene or created on first use.
    /// </summary>
    public static class MonoBehaviourSingleton<T> where T : MonoBehaviour
    {
        private static T instance;

        public static T get
        {
            get
            {
                if (instance == null)
                {
                    instance = Object.FindObjectOfType<T>();
                }
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return instance;
            }
        }
    }
}
