/*
 * When a ball hits this collider, the linked bar jumps to the ball's x and keeps its own y. A
 * teleport effect the size of the bar plays at the bar's old position.
 */
using UnityEngine;

public class TriggerBarCollider : MonoBehaviour
{
    public BarControl bar;

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "Ball")
        {
            EffectManager.CreateWithSize("telePort", bar.CachedTransfrom.position, bar.bar_sprite.size);

            Vector3 pos = Vector3.zero;
            pos.x = collision.transform.position.x;
            pos.y = bar.CachedTransfrom.position.y;
            bar.CachedTransfrom.position = pos;
        }
    }
}
