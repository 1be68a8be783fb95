using UnityEngine;

/// <summary>
/// Base of the scene's managers. I gives the scene's instance of T, found when first asked and
/// kept while it lives, so that a new scene finds its own.
/// </summary>
public class ALRORIOSingleton<T> : MonoBehaviour where T : MonoBehaviour {
    private static T instance;

    public static T I {
        get {
            if (!instance) {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
