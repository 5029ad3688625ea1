/*
 * Keeps one lazily created instance of each popup screen and opens it on request. Each Show method
 * checks its cached field; if the field is empty, it finds the prefab with the matching UI_Type in
 * listPrefabMenu, instantiates it and caches the component. It then initializes and shows the
 * screen. Later calls reuse the same instance. The wait-screen methods are static and reach their
 * cache through the singleton Instance. Screens differ in ordering: most call Init before Show,
 * but the pause screen is shown first and then initialized, and the shop is only shown.
 */
using UnityEngine;
using GameSparks;
using UnityEngine.UI;


public class UI_Manager : SingletonMono<UI_Manager>
{
    public MonoUIMenu[] listMenu;
    public MonoUIMenu[] listPrefabMenu;
    private MonoUIMenu lastUIShow;
    private MonoUIMenu curUIShow;
    private MonoUIMenu ui_main;
    private UI_EndMenu ui_endGame;
    private UI_WatchAdsToRevive ui_WatchAdsToRevive;
    private UI_FadeOut ui_fadeout;
    private UI_Pause ui_pause;
    private UI_InputName ui_inputName;
    private MonoUIMenu ui_waitScreen;
    private UI_ShopIAP ui_ShopIAP;
    

    public UI_Notify ui_notify;
    
    private UI mainUI = UI.MENU;
    #region change

    void OnDrawGizmosSelected()
    {
        // This callback only runs in the editor while the object is selected. An empty path loads
        // every MonoUIMenu found under any Resources folder. At runtime the list holds whatever
        // was assigned to this serialized field.
        listPrefabMenu = Resources.LoadAll<MonoUIMenu>(string.Empty);
    }

    /// <summary>
    /// Returns the first prefab in the list whose UI_Type matches, so duplicate types resolve to
    /// the earliest entry. Returns null when no prefab matches.
    /// </summary>
    MonoUIMenu GetUIPrefab(UI uiType)
    {
        foreach (MonoUIMenu ui_menu in listPrefabMenu)
        {
            if (ui_menu.UI_Type == uiType)
                return ui_menu;
        }
        return null;
    }

    public Button btn_pause;

    #endregion

    public static void SetUpForMainMenu()
    {

    }

    public static void SetUpForEndGame1()
    {
    }

    public static void SetUpForPlayScene()
    {
    }


    #region Handle UI

    public void Show_FadeOut(int code)
    {
        if (ui_fadeout == null)
        {
            // The explicit cast requires the prefab registered for FADEOUT to be a UI_FadeOut. A
            // prefab of another MonoUIMenu subtype throws InvalidCastException here.
            var prefab = (UI_FadeOut) SingletonMono<UI_Manager>.Instance.GetUIPrefab(UI.FADEOUT);
            if (prefab != null)
            {
                var go = Instantiate(prefab.gameObject);
                ui_fadeout = go.GetComponent<UI_FadeOut>();
            }
        }
        ui_fadeout.Show(code);
    }


    public static void Show_WaitScreen()
    {
        if (SingletonMono<UI_Manager>.Instance.ui_waitScreen == null)
        {
            var prefab = SingletonMono<UI_Manager>.Instance.GetUIPrefab(UI.WAITSREEN);
            if (prefab != null)
            {
                var go = Instantiate(prefab.gameObject);
                SingletonMono<UI_Manager>.Instance.ui_waitScreen = go.GetComponent<MonoUIMenu>();
                // Init runs only when the wait screen is first created. Later shows reuse its
                // state without reinitializing it.
                SingletonMono<UI_Manager>.Instance.ui_waitScreen.Init();
            }
        }
        SingletonMono<UI_Manager>.Instance.ui_waitScreen.Show(true);
    }

    public static void Close_WaitScreen()
    {
        // Calling this before any Show_WaitScreen does nothing.
        if (SingletonMono<UI_Manager>.Instance.ui_waitScreen != null)
            SingletonMono<UI_Manager>.Instance.ui_waitScreen.Show(false);
    }

    public void Show_EndGame(int level, int score, bool islevelup, bool over_last_bestScore)
    {
        if (ui_endGame == null)
        {
            var prefab = (UI_EndMenu) GetUIPrefab(UI.END_GAME);
            if (prefab != null)
            {
                var go = Instantiate(prefab.gameObject);
                ui_endGame = go.GetComponent<UI_EndMenu>();
            }
        }
        // Init receives the round's values before Show, so the menu is filled in by the time it
        // appears.
        ui_endGame.Init(level, score, islevelup, over_last_bestScore);
        ui_endGame.Show(true);
    }

    public void Show_WatchAdsToRevive()
    {
        if (ui_WatchAdsToRevive == null)
        {
            var prefab = (UI_WatchAdsToRevive) SingletonMono<UI_Manager>.Instance.GetUIPrefab(UI.WATCH_ADSTOREVICE);
            if (prefab != null)
            {
                var go = Instantiate(prefab.gameObject);
                ui_WatchAdsToRevive = go.GetComponent<UI_WatchAdsToRevive>();
            }
        }
        ui_WatchAdsToRevive.Init();
        ui_WatchAdsToRevive.Show(true);
    }

    public void Show_Pause()
    {
        if (ui_pause == null)
        {
            var prefab = (UI_Pause) GetUIPrefab(UI.PAUSE);
            if (prefab != null)
            {
                var go = Instantiate(prefab.gameObject);
                ui_pause = go.GetComponent<UI_Pause>();
            }
        }
        // Show runs before Init here. UI_Pause.Init starts its fade-in tween and enables its back
        // button.
        ui_pause.Show(true);
        ui_pause.Init();
    }

    public void Show_InputName()
    {
        if (ui_inputName == null)
        {
            var prefab = (UI_InputName) GetUIPrefab(UI.INPUTNAME);
            if (prefab != null)
            {
                var go = Instantiate(prefab.gameObject);
                ui_inputName = go.GetComponent<UI_InputName>();
            }
        }
        ui_inputName.Init();
        ui_inputName.Show(true);
    }

    public void Show_ShopIAP()
    {
        if (ui_ShopIAP == null)
        {
            var prefab = (UI_ShopIAP) GetUIPrefab(UI.SHOP_IAP);
            if (prefab != null)
            {
                var go = Instantiate(prefab.gameObject);
                ui_ShopIAP = go.GetComponent<UI_ShopIAP>();
            }
        }
        // The shop is only shown. Nothing here reinitializes it between openings.
        ui_ShopIAP.Show(true);
    }
    #endregion
}
