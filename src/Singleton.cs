using UnityEngine;

/// <summary>
/// MonoBehaviour singleton: the first use of Instance makes a GameObject named after T with T on
/// it, so that the platform bridge can find it by name.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                instance = go.AddComponent<T>();
            }
            return instance;
        }
    }
}
