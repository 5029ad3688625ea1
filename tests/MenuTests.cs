/*
 * Drives the menu, the name dialog, the end-of-run screen and the pause panel through Game and
 * Run, and checks what the player sees: texts by object name, enabled buttons by name, and the
 * profile saved in PlayerPrefs. Each test begins with Game.Start or Run.Begin, which reset the
 * statics and engine and play 90 frames first. Scores show with a thousands separator on the menu
 * and end screen ("12,345") but unformatted in leaderboard rows ("6000").
 */
using System.Linq;
using GameSparks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The start, name entry, the end screen and pause.</summary>
public class MenuTests
{
    /// <summary>
    /// The running GameControl singleton, used to add score and to end a run directly.
    /// </summary>
    static GameControl Gc => Run.Gc;

    [Fact]
    public void StartLoadsSavedProfileIntoMenu()
    {
        UserData saved = Game.Profile(321);
        saved.bestLevel = 7;
        saved.bestScore = 12345;
        saved.lvl_start_ball = 3;
        saved.lvl_bar_lenght = 4;
        Game.Start(saved);
        // After Game.Start's 90 frames no UI_FadeOut may remain, so the menu texts below are read
        // after the intro.
        Assert.Empty(Object.FindObjectsOfType<UI_FadeOut>());
        Assert.Equal("7", Game.Text("MenuBestLevel"));
        Assert.Equal("12,345", Game.Text("MenuBestScore"));
        Assert.Equal("321", Game.Text("MenuStars"));
        Assert.Equal("3", Game.Text("StartBallsLevel"));
        // Each price is checked at the level its upgrade is at; ball power is unset in this
        // profile and shows level 1.
        Assert.Equal("100", Game.Text("StartBallsPrice"));
        Assert.Equal("1", Game.Text("BallPowerLevel"));
        Assert.Equal("125", Game.Text("BallPowerPrice"));
        Assert.Equal("100", Game.Text("FireRatePrice"));
        Assert.Equal("4", Game.Text("BarLengthLevel"));
        Assert.Equal("400", Game.Text("BarLengthPrice"));
        Assert.Contains("Play", Run.Buttons());
        // NameContinue belongs to the name dialog, which a profile with isInputName set must not
        // bring up.
        Assert.DoesNotContain("NameContinue", Run.Buttons());
    }

    /// <summary>
    /// A new player is offered "Player" and four digits as a name; after typing one and pressing
    /// Continue the dialog closes, the name is saved with isInputName set, and the player is
    /// registered in the GameSparks data under it.
    /// </summary>
    [Fact]
    public void FirstStartAsksNameSavesItAndRegisters()
    {
        Game.Start();
        Assert.Matches(@"^Player\d{4}$", Object.FindObjectsOfType<InputField>().Single().text);
        // Commands.Type returns an empty string when typing worked, as Game.Click expects of
        // Commands.Click.
        Assert.Equal(string.Empty, Commands.Type("Alice"));
        Game.Click("NameContinue");
        // The login is answered in a later frame, so a few frames run before the login checks.
        Game.Frames(5);
        Assert.DoesNotContain("NameContinue", Run.Buttons());
        Assert.Equal("Alice", Run.Saved().displayName);
        Assert.True(Run.Saved().isInputName);
        Assert.True(GameSparksManager.isLogin);
        Assert.Equal("Alice", GS.Load().players.Single(p => p.id == GameSparksManager.userID).displayName);
    }

    /// <summary>
    /// A three-letter name keeps the dialog open and changes neither the profile in memory nor the
    /// saved one, and no login happens; four letters are accepted.
    /// </summary>
    [Fact]
    public void NameUnderFourCharactersIsRefused()
    {
        Game.Start();
        Commands.Type("Bob");
        Game.Click("NameContinue");
        Game.Frames(5);
        Assert.Contains("NameContinue", Run.Buttons());
        Assert.False(GameData.userData.isInputName);
        Assert.False(Run.Saved().isInputName);
        Assert.False(GameSparksManager.isLogin);
        Commands.Type("Bobo");
        Game.Click("NameContinue");
        // No frames are played here: the dialog is expected to close within the click itself.
        Assert.DoesNotContain("NameContinue", Run.Buttons());
        Assert.Equal("Bobo", Run.Saved().displayName);
    }

    [Fact]
    public void EndScreenShowsRunRanksPlayerPaysWatchedAdAndSavesBests()
    {
        UserData saved = Game.Profile();
        saved.bestScore = 100;
        Run.Begin(saved);
        Gc.AddScore(6000);
        // Two blocks cross the die line in the same frame: the run ends once, with one leaderboard row.
        Run.Block(ShapeType.Normal, -3.6f, 1000);
        Run.Die();
        // A score of 6000 against a best of 100 falls in the comment_2 band, where the bonus is
        // doubled: EndX2 shows and the bonus is 150 to 198 stars, twice the single range of 75 to
        // 99.
        Assert.Contains(Game.Text("EndComment"), GlobalVar.comment_2);
        Assert.Equal("1", Game.Text("EndLevel"));
        Assert.Equal("6,000", Game.Text("EndScore"));
        Assert.NotNull(Game.Text("EndNewBest"));
        Assert.NotNull(Game.Text("EndX2"));
        int bonus = int.Parse(Game.Text("EndBonusStars").TrimStart('+'));
        Assert.InRange(bonus, 150, 198);

        // The leaderboard arrives a few frames later; a single row is expected, ranked 1, with the
        // loading text gone.
        Game.Frames(5);
        Assert.Equal("Tester", Game.Text("RowName"));
        Assert.Equal("6000", Game.Text("RowScore"));
        Assert.Equal("1", Game.Text("RowRank"));
        Assert.Equal(0.25f, Object.FindObjectsOfType<UI_LeaderBoard_Unit>().Single().img_bg.color.a);
        Assert.Null(Game.Text("LeaderboardLoading"));

        // The video ad loads over time, so up to 400 frames are played before the watch button is
        // used.
        Assert.True(Game.PlayUntil(Run.VideoReady, 400));
        Game.Click("EndWatchAd");
        Game.Frames(20);
        // Watching pays the bonus once on top of the profile's 50 stars, and the button then
        // refuses a second click.
        Assert.Equal(50 + bonus, GameData.userData.star);
        Assert.Contains("button EndWatchAd is not interactable", Commands.Click("EndWatchAd"));

        // Back on the menu the new best score and the stars must show and be saved in PlayerPrefs.
        Run.Continue();
        Assert.Equal("6,000", Game.Text("MenuBestScore"));
        Assert.Equal((50 + bonus).ToString(), Game.Text("MenuStars"));
        Assert.Equal(6000, Run.Saved().bestScore);
        Assert.Equal(50 + bonus, Run.Saved().star);
    }

    [Fact]
    public void EndCommentFollowsScoreRatioAndDoublesBonusFromOne()
    {
        UserData saved = Game.Profile();
        saved.bestScore = 3000;
        Game.Start(saved);
        // Each band pairs a score with the comment list it must draw from and whether the bonus is
        // doubled; 2499, 2500, 4999 and 5000 pin where the first bands change.
        var bands = new (int score, string[] comments, bool x2)[]
        {
            (2499, GlobalVar.comment_0, false), (2500, GlobalVar.comment_1, false), (4999, GlobalVar.comment_1, false),
            (5000, GlobalVar.comment_2, true), (7500, GlobalVar.comment_3, true), (10000, GlobalVar.comment_4, true),
            (12500, GlobalVar.comment_5, true)
        };
        foreach (var band in bands)
        {
            // Each pass plays a fresh run from the menu, ends it at once with Die_2 and returns
            // with Continue; scores rise pass by pass, so each one above 3000 is a new best even
            // after the saved best has grown.
            Game.Click("Play");
            Gc.AddScore(band.score);
            Gc.Die_2();
            // One frame is enough for the end screen to appear after Die_2.
            Game.Frames(1);
            Assert.Contains(Game.Text("EndComment"), band.comments);
            Assert.Equal(band.x2, Game.Text("EndX2") != null);
            Assert.Equal(band.score > 3000, Game.Text("EndNewBest") != null);
            int bonus = int.Parse(Game.Text("EndBonusStars").TrimStart('+'));
            Assert.InRange(bonus, band.x2 ? 150 : 75, band.x2 ? 198 : 99);
            Run.Continue();
        }
    }

    /// <summary>
    /// Right after Play no video has loaded, so the watch button only shows a notice and the
    /// profile's 50 stars stay.
    /// </summary>
    [Fact]
    public void EndAdWithoutVideoTellsPlayerAndPaysNothing()
    {
        Run.Begin();
        Run.Die();
        Assert.False(Run.VideoReady());
        Game.Click("EndWatchAd");
        Assert.Equal("The Ads video isn't available", Game.Text("Notice"));
        Game.Frames(20);
        Assert.Equal(50, GameData.userData.star);
    }

    [Fact]
    public void PauseFreezesPlayContinueResumesBackReturnsToMenu()
    {
        Run.Begin();
        Game.Frames(30);
        // Pausing hides the Pause button, and during 120 paused frames no block and no ball may
        // move.
        Game.Click("Pause");
        Assert.DoesNotContain("Pause", Run.Buttons());
        ShapeControl[] blocks = Object.FindObjectsOfType<ShapeControl>();
        float[] ys = blocks.Select(b => b.transform.position.y).ToArray();
        Vector3[] balls = Object.FindObjectsOfType<BallControl>().Select(b => b.transform.position).ToArray();
        Game.Frames(120);
        Assert.Equal(ys, blocks.Select(b => b.transform.position.y));
        Assert.Equal(balls, Object.FindObjectsOfType<BallControl>().Select(b => b.transform.position));

        Game.Click("PauseContinue");
        Game.Frames(30);
        Assert.Contains("Pause", Run.Buttons());
        // At least one block must have moved down within 30 frames of continuing.
        Assert.Contains(true, blocks.Select(b => b.transform.position.y).Zip(ys, (y, before) => y < before));

        // An interstitial is loaded first so the test can check that going back to the menu uses
        // it up.
        Assert.True(Game.PlayUntil(() => AdsControl.Instance.Is_Interstitial_ready(), 400));
        Game.Click("Pause");
        Game.Click("PauseBack");
        Assert.True(Game.PlayUntil(() => Run.Buttons().Contains("Play"), 60));
        Assert.False(AdsControl.Instance.Is_Interstitial_ready());
        Assert.Empty(Object.FindObjectsOfType<ShapeControl>());
        // Going back must undo the pause: time scale 1 and automatic physics on.
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Physics2D.autoSimulation);
    }

    [Fact]
    public void BackFromPauseDuringLevelEndDoesNotCarryIntoNextRun()
    {
        // Leaving through pause while the level-end row is in must not carry that level end into
        // the next run: 900 frames into it the level still reads 01 and the best level is still 1.
        Run.ToLevelEnd();
        Game.Click("Pause");
        Game.Click("PauseBack");
        Assert.True(Game.PlayUntil(() => Run.Buttons().Contains("Play"), 60));
        Game.Click("Play");
        Game.Frames(900);
        Assert.Equal("01", Game.Text("PlayLevel"));
        Assert.Equal(1, GameData.userData.bestLevel);
    }
}
