/*
 * Restarts its animation whenever a star arrives. The star transform is the target that flying
 * bonus stars head for.
 */
using UnityEngine;

public class UI_StarText : MonoBehaviour
{
    public Animation anim;
    public Transform star;

    public void Play()
    {
        anim.Stop();
        anim.Play();
    }
}
