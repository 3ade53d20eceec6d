/*
 * Gives each MonoBehaviour subclass T one shared, lazily found instance. Instance returns null
 * once the application is quitting. Otherwise it reuses a cached or found object, and if none
 * exists it creates a GameObject carrying T that survives scene loads.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour
    where T : MonoBehaviour
{
    private static volatile T instance;
    // インスタンスへのアクセサ

    public static T Instance {
        get {

            if (applicationIsQuitting)
            {
                return null;
            }

            if (instance == null) {
                instance = (T)FindObjectOfType (typeof (T));
                // When more than one T exists, the first object found is returned as is, and no
                // new object is created.
                if (FindObjectsOfType(typeof(T)).Length > 1) {
                    return instance;
                }

                if (instance == null) {
                    lock (syncObj) {
                        GameObject g = new GameObject () {name = typeof (T) + " (singleton)"};
                        instance = g.AddComponent<T> ();
                        DontDestroyOnLoad (g);
                    }
                }
            }
            return instance;
        }
        private set {
            instance = value;
        }
    }

    protected SingletonMonoBehaviour ()
    {
    }

    private static object syncObj = new object ();

    private static bool applicationIsQuitting = false;

    // OnApplicationQuit時のセット用
    void OnApplicationQuit ()
    {
        applicationIsQuitting = true;
    }

    // OnDestroy時にインスタンスをクリア
    void OnDestroy ()
    {
        // Any destroyed T clears the cache, so the next Instance call searches the scene again.
        Instance = null;
    }
}
