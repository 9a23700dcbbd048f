using UnityEngine;

/// <summary>
/// Base of the game's managers. instance is the live object of type T in the scene; it is looked up
/// again whenever none is cached or the cached one was destroyed, as after a scene reload.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T cachedInstance;

    public static T instance
    {
        get
        {
            if (cachedInstance == null)
            {
                cachedInstance = FindObjectOfType<T>();
            }

            return cachedInstance;
        }
    }
}
