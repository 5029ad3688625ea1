using UnityEngine;

/// <summary>
/// A screen that UI_Manager creates from its prefab; hiding it destroys it.
/// </summary>
public class MonoUIMenu : MonoBehaviour
{
    public UI UI_Type;
    public bool isShow;

    public virtual void Init()
    {
    }

    public virtual void Show(bool b)
    {
        if (b)
        {
            gameObject.SetActive(true);
        }
        else
        {
            SelfDestroy();
        }
        isShow = b;
    }

    public virtual void SelfDestroy()
    {
        Destroy(gameObject);
    }

    public void DestroyIn(float seconds)
    {
        Invoke("SelfDestroy", seconds);
    }
}
