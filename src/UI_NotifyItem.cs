/*
 * Displays one notice by setting its text and color and restarting its animation. Its enable and
 * disable methods switch the game object on and off, and that active state is what marks the item
 * busy or free in UI_Notify's pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_NotifyItem : MonoBehaviour
{
    public Animation anim;
    public Text txtContent;
    public Color defaultColor;

    public void PlayAnim()
    {
        // Stopping first makes the clip restart from the beginning when a new notice reuses a
        // playing item.
        anim.Stop();
        anim.Play();
    }

    public void Show(string content)
    {
        txtContent.text = content;
        txtContent.color = defaultColor;
        PlayAnim();
    }

    public void Show(string content, Color color)
    {
        txtContent.text = content;
        txtContent.color = color;
        PlayAnim();
    }

    public void SetEnable_______________()
    {
        gameObject.SetActive(true);
    }

    public void SetDisable_______________()
    {
        gameObject.SetActive(false);
    }
}
