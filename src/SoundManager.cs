/*
 * A singleton kept across scenes that holds one AudioSource and one clip per game sound. The
 * static Play_ methods reach the clips and the source through Instance, so callers need no
 * reference, but every call needs a SoundManager that has already run Awake. The flag is read from
 * PlayerPrefs in Awake and written back on each toggle.
 */
using UnityEngine;

/// <summary>
/// Plays the game's one-shot sounds while sound is on; the on/off state is kept in PlayerPrefs.
/// </summary>
public class SoundManager : SingletonPersistent<SoundManager>
{
    public AudioSource source;

    public AudioClip clip_btn_click;
    public AudioClip clip_shoot;
    public AudioClip clip_bar;
    public AudioClip clip_shape_break;
    public AudioClip clip_star_show;
    public AudioClip clip_star_hide;
    public AudioClip clip_powerUp;
    public AudioClip clip_level_up;
    public AudioClip clip_die;

    public bool isSoundOn = true;

    public override void Awake()
    {
        base.Awake();
        // A missing key gives 1, so sound starts on until the player turns it off.
        isSoundOn = PlayerPrefs.GetInt("sound", 1) == 1;
    }

    public void ChangeSoundState()
    {
        isSoundOn = !isSoundOn;
        PlayerPrefs.SetInt("sound", isSoundOn ? 1 : 0);
        // Written at once, so the choice survives the app being killed.
        PlayerPrefs.Save();
    }

    static void Play(AudioClip clip)
    {
        if (Instance.isSoundOn)
        {
            Instance.source.PlayOneShot(clip);
        }
    }

    public static void Play_btn_click() { Play(Instance.clip_btn_click); }
    public static void Play_Shoot() { Play(Instance.clip_shoot); }
    public static void Play_Bar() { Play(Instance.clip_bar); }
    public static void Play_shape_break() { Play(Instance.clip_shape_break); }
    public static void Play_star_show() { Play(Instance.clip_star_show); }
    public static void Play_star_hide() { Play(Instance.clip_star_hide); }
    public static void Play_PowerUp() { Play(Instance.clip_powerUp); }
    public static void Play_level_up() { Play(Instance.clip_level_up); }
    public static void Play_Die() { Play(Instance.clip_die); }
}
