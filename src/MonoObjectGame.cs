using UnityEngine;

/// <summary>
/// Game object driven by GameControl through UpdateGame and FixedUpdateGame.
/// </summary>
public class MonoObjectGame : MonoBehaviour
{
    private Transform cachedTransform;

    public Transform CachedTransfrom
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = transform;
            }
            return cachedTransform;
        }
    }

    public virtual void Init()
    {
    }

    public virtual void UpdateGame()
    {
    }

    public virtual void FixedUpdateGame()
    {
    }
}
