/*
 * Drives a running game through the Game helper to check its shared services: the sound toggle and
 * its saved preference, the link button, on-screen notices, a scene restart and the wait screen.
 * Each test starts from a fresh profile with Game.Start. It then checks both the singletons'
 * Instance fields and the text that Game.Screen and Game.Text return, so each check covers the
 * stored state and what is drawn.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Sound, link, notices, restart and the wait screen.</summary>
public class ServiceTests
{
    [Fact]
    public void SoundButtonTurnsSoundOffAndOnWithItsIcon()
    {
        Game.Start(Game.Profile());
        Assert.Contains("Sound [sound_on]", Game.Screen());
        Game.Click("Sound");
        Assert.False(SoundManager.Instance.isSoundOn);
        // The PlayerPrefs fallback here is 1 and at the second read it is 0, so each read passes
        // only if the click really wrote the opposite value.
        Assert.Equal(0, PlayerPrefs.GetInt("sound", 1));
        Assert.Contains("Sound [sound_off]", Game.Screen());
        Game.Click("Sound");
        Assert.True(SoundManager.Instance.isSoundOn);
        Assert.Equal(1, PlayerPrefs.GetInt("sound", 0));
        Assert.Contains("Sound [sound_on]", Game.Screen());
    }

    [Fact]
    public void LinkButtonOpensItsUrl()
    {
        Game.Start(Game.Profile());
        // The link click is expected to write its address to Console.Out, so output is sent to a
        // buffer while clicking.
        StringWriter opened = new StringWriter();
        TextWriter stdout = Console.Out;
        Console.SetOut(opened);
        try
        {
            Game.Click("Link");
        }
        finally
        {
            // Restored in finally so that a throwing click does not leave later tests writing into
            // the buffer.
            Console.SetOut(stdout);
        }
        Assert.Equal("https://example.com/more-games", opened.ToString().Trim());
    }

    [Fact]
    public void NoticesShowTheirTextColouredOrDefaultThenGo()
    {
        Game.Start(Game.Profile());
        Color gold = new Color(1f, 0.8f, 0.1f, 1f);
        UI_Notify.Notify("+5", gold);
        // The second notice passes no colour and must come out white.
        UI_Notify.Notify("Hello");
        Game.Frames(1);
        Text[] shown = UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.name == "Notice").ToArray();
        Assert.Equal(gold, shown.Single(t => t.text == "+5").color);
        Assert.Equal(Color.white, shown.Single(t => t.text == "Hello").color);
        // Notices must remove themselves within 200 frames of play.
        Assert.True(Game.PlayUntil(() => Game.Text("Notice") == null, 200));

        UI_Notify.Notify("Again");
        Game.Frames(1);
        Assert.Equal("Again", Game.Text("Notice"));
        // A notice shown after the earlier ones have gone is white again, so the gold from before
        // is not carried over.
        Assert.Equal(Color.white, UnityEngine.Object.FindObjectsOfType<Text>().Single(t => t.name == "Notice").color);
    }

    [Fact]
    public void RestartGoesThroughTheIntroBackToTheMenuKeepingOneOfEachService()
    {
        Game.Start(Game.Profile());
        AdsControl ads = AdsControl.Instance;
        SoundManager sound = SoundManager.Instance;
        GameControl old = GameControl.Instance;
        // Sound is turned off before the restart so that the later checks show the setting
        // survives the reload.
        Game.Click("Sound");
        old.LoadScene();
        Game.Frames(1);
        Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<PriroLixIntro>());
        // A different GameControl appearing within 300 frames means the menu was rebuilt after the
        // intro.
        Assert.True(Game.PlayUntil(() => GameControl.Instance != null && GameControl.Instance != old, 300));
        Game.Frames(2);

        // The same service objects persist across the reload, and exactly one of each type exists
        // afterwards.
        Assert.Same(ads, AdsControl.Instance);
        Assert.Same(sound, SoundManager.Instance);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<AdsControl>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GameSparksManager>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<SoundManager>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<PurchaseHandler>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<ResourceManager>());
        Assert.False(SoundManager.Instance.isSoundOn);
        Assert.Contains("Sound [sound_off]", Game.Screen());
        Assert.Equal("50", Game.Text("MenuStars"));
        Game.Click("Play");
        Assert.True(Game.PlayUntil(() => UnityEngine.Object.FindObjectsOfType<BallControl>().Length > 0, 600));
    }

    [Fact]
    public void WaitScreenShowsThenHidesEachTime()
    {
        Game.Start(Game.Profile());
        // Closing first makes each round start from a hidden wait screen, whatever Start left
        // showing.
        UI_Manager.Close_WaitScreen();
        for (int i = 0; i < 2; i++)
        {
            UI_Manager.Show_WaitScreen();
            Game.Frames(1);
            Assert.Equal("PLEASE WAIT", Game.Text("WaitText"));
            UI_Manager.Close_WaitScreen();
            Game.Frames(1);
            Assert.Null(Game.Text("WaitText"));
        }
    }
}
