using System.Collections;
using UnityEngine;

/// <summary>
/// Short-lived effects taken from PrefabGame's pool and given back after their life.
/// </summary>
public static class EffectManager
{
    private const float life = 0.5f;

    public static void Create(string name, Vector3 position, object a, object b)
    {
        Place(name, position);
    }

    public static void CreateWithSize(string name, Vector3 position, Vector2 size)
    {
        Place(name, position).GetComponent<SpriteRenderer>().size = size;
    }

    static Transform Place(string name, Vector3 position)
    {
        Transform effect = PrefabGame.Get<Transform>(name);
        effect.position = position;
        // PrefabGame's own object is inactive, so the game controller runs the timer.
        SingletonMono<GameControl>.Instance.StartCoroutine(BackToPool(effect.gameObject, name));
        return effect;
    }

    static IEnumerator BackToPool(GameObject effect, string name)
    {
        yield return new WaitForSeconds(life);
        PrefabGame.PushBackPool(effect, name);
    }
}
