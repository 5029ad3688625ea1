using System.IO;
using System.Linq;
using GameSparks;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game keeps its state in statics and one engine: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's wired scenes from clean PlayerPrefs, clean GameSparks data and a fresh
/// engine, the way the start does, and plays the player's commands.
/// </summary>
public static class Game
{
    /// <summary>
    /// A new player (saved == null: the name dialog comes up) or a returning one with that profile;
    /// plays past the intro into ScenePlay.
    /// </summary>
    public static void Start(UserData saved = null, int seed = 1)
    {
        Host.Reset();
        Random.InitState(seed);
        GameData.userData = null;
        GameSparksManager.isLogin = false;
        GameSparksManager.userID = string.Empty;
        GameSparksManager.rank_world = -1;
        GameSparksManager.GetRank_CallBack = null;
        GS.sessionUserId = null;
        GameControl.isDie = GameControl.isRevive = false;
        GameControl.Is_PowerBall = GameControl.Is_SpeedCanon = GameControl.Is_FreezeTime = GameControl.Is_SuperBar = false;
        AdsControl.is_remove_ads = false;
        BannerView.Shown = null;
        RewardBasedVideoAd.Instance = new RewardBasedVideoAd();
        Store.answersPaid = false;
        Store.owned.Clear();

        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        Application.persistentDataPath = dir;
        if (saved != null)
        {
            PlayerPrefs.SetString(TagDefine.saveData, JsonUtility.ToJson(saved));
            PlayerPrefs.Save();
        }
        Commands.Start(dir);
        Frames(90);
    }

    /// <summary>A returning player who entered a name and has the given stars.</summary>
    public static UserData Profile(int star = 50)
    {
        return new UserData { displayName = "Tester", isInputName = true, star = star };
    }

    public static void Frames(int n) => Commands.Frames(n);

    public static void Click(string button) => Assert.Equal(string.Empty, Commands.Click(button));

    public static string Screen() => Commands.Screen();

    /// <summary>The text of the active Text of that name, or null when none is shown.</summary>
    public static string Text(string name) =>
        Object.FindObjectsOfType<Text>().FirstOrDefault(t => t.name == name)?.text;

    /// <summary>Plays until the condition holds, at most maxFrames frames; false if it never did.</summary>
    public static bool PlayUntil(System.Func<bool> condition, int maxFrames = 20000)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (condition())
            {
                return true;
            }
            Host.Frame(Commands.Step);
        }
        return condition();
    }
}
