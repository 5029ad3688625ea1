using UnityEngine;

/// <summary>
/// One instance per scene, reachable as T.Instance; set in Awake.
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance;

    public virtual void Awake()
    {
        Instance = this as T;
    }
}
