/// <summary>
/// Menu kinds, held in each MonoUIMenu's UI_Type field.
/// </summary>
public enum UI
{
    MENU,
    FADEOUT,
    WAITSREEN,
    END_GAME,
    WATCH_ADSTOREVICE,
    PAUSE,
    INPUTNAME,
    SHOP_IAP
}
