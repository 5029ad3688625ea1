using UnityEngine;

/// <summary>
/// One instance kept across scene loads; the copy a reloaded scene brings destroys itself.
/// </summary>
public class SingletonPersistent<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance;

    public virtual void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this as T;
        DontDestroyOnLoad(gameObject);
    }
}
