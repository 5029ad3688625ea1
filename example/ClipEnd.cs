// Does Unity's part for the game: stands in for an animation clip's closing event (the intro logo,
// a notice), which Unity's Animation would fire; `length` seconds after the object shows, it sends
// `method` to the object.
using UnityEngine;

public class ClipEnd : MonoBehaviour
{
    public float length;
    public string method;

    void OnEnable()
    {
        Invoke("End", length);
    }

    void End()
    {
        gameObject.SendMessage(method);
    }
}
