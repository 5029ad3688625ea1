/*
 * Plays runs through Run, which starts a returning player's run, places blocks from the game's own
 * Shape0 pool, ends runs by dropping a block under the die line and reads the saved profile. The
 * tests check the opening board, hits and scoring, aiming, block rewards, the twelve-second
 * power-ups, level ends, difficulty, block colours, weighted draws, and the death, revive and
 * timeout paths. Most waits use Game.PlayUntil with a frame cap, so a state that does not come
 * fails an assertion instead of hanging.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A run, aiming, block bonuses, power-ups, levels, death and revive.</summary>
public class PlayTests
{
    /// <summary>
    /// The running GameControl singleton.
    /// </summary>
    static GameControl Gc => Run.Gc;

    [Fact]
    public void RunOpensWithSixRowsThenScrollsFiresAndScores()
    {
        Run.Begin();
        ShapeControl[] blocks = Object.FindObjectsOfType<ShapeControl>();
        float bottom = blocks.Min(b => b.transform.position.y);
        // Six distinct rows at start, counted by height rounded to hundredths; BigStar blocks are
        // left out of the count.
        Assert.Equal(6, blocks.Where(b => b.shapeType != ShapeType.BigStar)
            .Select(b => Mathf.RoundToInt(b.transform.position.y * 100)).Distinct().Count());
        // The bottom row holds seven blocks of 1 HP.
        Assert.Equal(7, blocks.Count(b => Mathf.Abs(b.transform.position.y - bottom) < 0.01f && b.txt_hp.text == "1"));

        int hpMax = GameControl.hp_max;
        // A rise in hp_max is taken as the first new row; by then the lowest block has moved more
        // than 0.5 down, balls are out and points are scored.
        Assert.True(Game.PlayUntil(() => GameControl.hp_max > hpMax, 600));
        Assert.True(Object.FindObjectsOfType<ShapeControl>().Min(b => b.transform.position.y) < bottom - 0.5f);
        Assert.NotEmpty(Object.FindObjectsOfType<BallControl>());
        Assert.True(int.Parse(Game.Text("PlayScore"), NumberStyles.AllowThousands) > 0);
    }

    [Fact]
    public void HitTakesBallDamageOffBlockAndScoresNoOverkill()
    {
        // Ball power level 3 gives 3 damage a hit: a 5 HP block drops to 2 and scores 3, and the
        // next hit breaks it for only the 2 HP left, so the score ends at 5, not 6.
        UserData saved = Game.Profile();
        saved.lvl_ball_power = 3;
        Run.Begin(saved);
        Run.Clear();
        ShapeControl block = Run.Block(ShapeType.Normal, -3f, 5);
        Assert.True(Game.PlayUntil(() => block.txt_hp.text != "5", 120));
        Assert.Equal("2", block.txt_hp.text);
        Assert.Equal("3", Game.Text("PlayScore"));
        Assert.True(Game.PlayUntil(() => !block.collider2d.enabled, 120));
        Assert.Equal("5", Game.Text("PlayScore"));
    }

    [Fact]
    public void BlockWithoutShadowTurnsAndSpins()
    {
        // A block with no shadow sprite, turned at random eight times and then auto-rotating for a
        // frame, must log no exception.
        Run.Begin();
        ShapeControl block = Run.Block(ShapeType.Normal, 2f);
        block.sprite_shadow = null;
        block.isRandom90Degree = true;
        for (int i = 0; i < 8; i++)
        {
            block.InitShape(1, 2, ShapeType.Normal);
        }
        block.isRandom90Degree = false;
        block.isAutoRotate = true;
        var log = new System.IO.StringWriter();
        System.IO.TextWriter stderr = System.Console.Error;
        // Standard error is captured for that one frame and restored before the assertion.
        System.Console.SetError(log);
        Game.Frames(1);
        System.Console.SetError(stderr);
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void DragTurnsGunAPointThirtyFiveDegreesAPixelClampedToEighty()
    {
        Run.Begin();
        GunBarrelControl barrel = Gc.gun.barrelControl;
        // The aim line has two points at rest and a third once the gun is turned, its second point
        // then at x -3.7.
        Assert.Equal(2, barrel.line.positionCount);
        // -100 px turns the barrel to 35 degrees, 0.35 degrees a pixel.
        Commands.Drag(-100f);
        Assert.Equal(35f, Angle(barrel), 3);
        Assert.Equal(3, barrel.line.positionCount);
        Assert.Equal(-3.7f, barrel.line.GetPosition(1).x, 2);
        // -200 px alone would give 70 degrees, so the expected 80 relies on the turns adding up,
        // 300 px or 105 degrees, cut to the 80 degree limit; 600 px the other way ends at -80.
        Commands.Drag(-200f);
        Assert.Equal(80f, Angle(barrel), 3);
        Commands.Drag(600f);
        Assert.Equal(-80f, Angle(barrel), 3);
    }

    /// <summary>
    /// Reads the barrel's z angle through MyUtils.normalAngle2, in which the tests expect signed
    /// values from -80 to 80.
    /// </summary>
    static float Angle(GunBarrelControl barrel) => MyUtils.normalAngle2(barrel.transform.localEulerAngles.z);

    [Fact]
    public void BrokenBlocksGiveBallBarAndSavedStars()
    {
        // A Ball block raises the clip to 2, a Bar block widens the bar collider to 1.1, and a
        // Star block adds a few stars to the 50, saved at once.
        Run.Break(ShapeType.Ball, ShapeType.Bar, ShapeType.Star);
        Game.Frames(180);
        Assert.Equal(2, Gc.gun.clip);
        Assert.Equal("2", Game.Text("GunBalls"));
        Assert.Equal(1.1f, Gc.bar.myCollider.size.x, 3);
        Assert.InRange(GameData.userData.star, 53, 57);
        Assert.Equal(GameData.userData.star, Run.Saved().star);

        // A BigStar block pays more, taking the total to 70 to 79.
        Run.Break(ShapeType.BigStar);
        Game.Frames(240);
        Assert.InRange(GameData.userData.star, 70, 79);
        Assert.Equal(GameData.userData.star.ToString(), Game.Text("PlayStars"));
    }

    [Fact]
    public void EffectBlockGivesSuperBallThatDoublesDamageAndDrains()
    {
        Run.Break(ShapeType.E_SuperBall);
        float t0 = Time.time;
        Assert.True(GameControl.Is_PowerBall);
        Assert.Equal("SUPER BALL", Game.Text("EffectText"));
        // Six seconds into the twelve-second effect the bar is about half full and balls deal 2.
        Game.PlayUntil(() => Time.time - t0 >= 6f);
        Assert.InRange(Gc.effect_bar.bar.fillAmount, 0.48f, 0.52f);
        Assert.Equal(2, Object.FindObjectsOfType<BallControl>().Min(b => b.GetDamage()));
        // The effect ends at twelve seconds, give or take 0.05, and ten frames later balls deal 1
        // again.
        Assert.True(Game.PlayUntil(() => !GameControl.Is_PowerBall));
        Assert.InRange(Time.time - t0, 11.95f, 12.05f);
        Game.Frames(10);
        Assert.Equal(1, Object.FindObjectsOfType<BallControl>().Min(b => b.GetDamage()));
    }

    [Fact]
    public void PowerUpsRunOneAtATimeForTwelveSeconds()
    {
        // Starting a power-up turns off the one running: freeze slows to 0.075, rapid fire cancels
        // freeze and fires three to five times the normal count in a second, and super bar cancels
        // rapid fire and lasts twelve seconds with its trigger shown.
        Run.Begin();
        // The normal fire count over one second, measured before any power-up.
        int normal = BallsFired(1f);
        Gc.FreezeTime_Active();
        Game.Frames(1);
        Assert.True(GameControl.Is_FreezeTime);
        Assert.Equal(0.075f, Gc.speeddown);

        Gc.SpeedCanon_Active();
        Game.Frames(1);
        Assert.False(GameControl.Is_FreezeTime);
        Assert.Equal("RAPID FIRE", Game.Text("EffectText"));
        Assert.InRange(BallsFired(1f), 3 * normal, 5 * normal);

        Gc.SuperBar_Active();
        Game.Frames(1);
        float t0 = Time.time;
        Assert.False(GameControl.Is_SpeedCanon);
        Assert.True(Gc.SuperBar_trigger.activeSelf);
        Assert.True(Game.PlayUntil(() => !GameControl.Is_SuperBar));
        Assert.InRange(Time.time - t0, 11.95f, 12.05f);
        Assert.False(Gc.SuperBar_trigger.activeSelf);
    }

    /// <summary>Balls that leave the gun within that many seconds of game time.</summary>
    static int BallsFired(float seconds)
    {
        float end = Time.time + seconds;
        int fired = 0;
        // A ball counts as fired in the frame it first appears: if two were seen and the next
        // frame shows three with one new, the count goes up by one.
        var before = new HashSet<BallControl>(Object.FindObjectsOfType<BallControl>());
        Game.PlayUntil(() =>
        {
            BallControl[] now = Object.FindObjectsOfType<BallControl>();
            fired += now.Count(b => !before.Contains(b));
            // The set is replaced each frame so a ball is counted only once.
            before = new HashSet<BallControl>(now);
            return Time.time >= end;
        });
        return fired;
    }

    [Fact]
    public void TwentyFifthRowEndsLevelClearsBoardAndStartsHarderLevel()
    {
        Run.ToLevelEnd();
        // ToLevelEnd waits for the seven-star row; hp_min has by then risen by 25 rows from 1.
        Assert.Equal(1 + 25, GameControl.hp_min);
        // Level 2 is reached when bestLevel becomes 2; the blocks left are then out of play and
        // the next level's difficulty values are set.
        Assert.True(Game.PlayUntil(() => GameData.userData.bestLevel == 2));
        Assert.All(Object.FindObjectsOfType<ShapeControl>(), s => Assert.False(s.collider2d.enabled));
        Assert.Equal("LEVEL 2", Game.Text("EffectText"));
        Assert.Equal("02", Game.Text("PlayLevel"));
        Assert.Equal(3, GameControl.hp_min_begin);
        Assert.Equal(4, GameControl.hp_min_plus);
        Assert.Equal(12, GameControl.hp_max_plus);
    }

    [Fact]
    public void SavedBestLevelSetsStartingDifficulty()
    {
        // A saved best level of 10 starts the run at level 10 with that level's difficulty, the
        // bottom row at 46 HP.
        UserData saved = Game.Profile();
        saved.bestLevel = 10;
        Run.Begin(saved);
        Assert.Equal("10", Game.Text("PlayLevel"));
        Assert.Equal(11, GameControl.hp_min_plus);
        Assert.Equal(55, GameControl.hp_max_plus);
        float bottom = Object.FindObjectsOfType<ShapeControl>().Min(b => b.transform.position.y);
        Assert.All(Object.FindObjectsOfType<ShapeControl>().Where(b => b.transform.position.y < bottom + 0.01f),
            b => Assert.Equal("46", b.txt_hp.text));
    }

    [Fact]
    public void BlockColourReachesLastPaletteEntryAtTopRatio()
    {
        Run.Begin();
        Color[] palette = Gc.BallColorList;
        // With hp_max at 10, colour follows HP as a share of it: 10 and 25, at or over the top,
        // get palette[4], 5 gets the halfway mix of palette[1] and palette[2], and 1 gets
        // palette[0].
        GameControl.hp_max = 10;
        Assert.Equal(palette[4], Run.Block(ShapeType.Normal, 0f, 10).twC_Sprite.to);
        Assert.Equal(palette[4], Run.Block(ShapeType.Normal, 0f, 25).twC_Sprite.to);
        Assert.Equal(palette[1] * 0.5f + palette[2] * 0.5f, Run.Block(ShapeType.Normal, 0f, 5).twC_Sprite.to);
        Assert.Equal(palette[0], Run.Block(ShapeType.Normal, 0f, 1).twC_Sprite.to);
    }

    [Fact]
    public void RowDrawFollowsWeights()
    {
        // The fixed seed makes the draws repeatable.
        Random.InitState(3);
        int[] rates = { 35, 70, 5, 5, 7 };
        int[] counts = new int[rates.Length];
        // 12200 draws over weights summing to 122 give about 100 draws per unit of weight, such as
        // 3500 for weight 35, checked within 15 percent.
        for (int i = 0; i < 12200; i++)
        {
            counts[MyUtils.RandomIndexWithArrayRate(rates)]++;
        }
        for (int i = 0; i < rates.Length; i++)
        {
            Assert.InRange(counts[i], rates[i] * 100 * 0.85, rates[i] * 100 * 1.15);
        }
        // A zero weight is not drawn: with only index 2 weighted, all 200 draws give 2.
        Assert.All(Enumerable.Range(0, 200), _ => Assert.Equal(2, MyUtils.RandomIndexWithArrayRate(new[] { 0, 0, 4, 0 })));
    }

    [Fact]
    public void BlockNearBottomWarnsAndAtBottomEndsRunWithReviveOffer()
    {
        Run.Begin();
        // The video must be ready so death brings the revive offer instead of the end screen.
        Assert.True(Game.PlayUntil(Run.VideoReady, 400));
        Assert.False(Gc.warning_bar.activeSelf);
        // A block at -1.2 turns on the warning bar without ending the run; moved to -3.6 it ends
        // it, stops physics and shows ReviveWatch with no end score yet.
        ShapeControl block = Run.Block(ShapeType.Normal, -1.2f, 1000);
        Game.Frames(1);
        Assert.True(Gc.warning_bar.activeSelf);
        Assert.False(GameControl.isDie);
        block.transform.position = new Vector3(0f, -3.6f, 0f);
        Game.Frames(1);
        Assert.True(GameControl.isDie);
        Assert.False(Physics2D.autoSimulation);
        Assert.Contains("ReviveWatch", Run.Buttons());
        Assert.Null(Game.Text("EndScore"));
    }

    [Fact]
    public void ReviveIsOfferedOnlyWithAVideoReadyAndOnceARun()
    {
        Run.Begin();
        // No video right after Play, so death goes straight to the end screen.
        Assert.False(Run.VideoReady());
        Run.Die();
        Assert.NotNull(Game.Text("EndScore"));
        Assert.DoesNotContain("ReviveWatch", Run.Buttons());
        Run.Continue();

        Game.Click("Play");
        Game.PlayUntil(Run.VideoReady, 400);
        Run.Die();
        // After one revive a second death in the same run ends it although the video is ready
        // again; the next run offers revive again at once.
        Game.Click("ReviveWatch");
        Assert.True(Game.PlayUntil(() => !GameControl.isDie, 300));
        Assert.True(Run.VideoReady());
        Run.Die();
        Assert.NotNull(Game.Text("EndScore"));
        Assert.DoesNotContain("ReviveWatch", Run.Buttons());
        Run.Continue();

        Game.Click("Play");
        Run.Die();
        Assert.Contains("ReviveWatch", Run.Buttons());
    }

    [Fact]
    public void WatchingReviveClearsBallsPushesBlocksBackAndGrantsOnePowerUp()
    {
        // Watching clears the balls within 15 frames, then play resumes with each block 5 higher,
        // physics on, exactly one of the four power-ups on, and firing again.
        Run.Begin();
        Game.PlayUntil(Run.VideoReady, 400);
        Transform block = Run.Die().transform;
        float y = block.position.y;
        Game.Click("ReviveWatch");
        Game.Frames(15);
        Assert.Empty(Object.FindObjectsOfType<BallControl>());
        Assert.True(Game.PlayUntil(() => !GameControl.isDie, 300));
        Assert.Equal(y + 5f, block.position.y, 3);
        Assert.True(Physics2D.autoSimulation);
        Assert.Single(new[] { GameControl.Is_PowerBall, GameControl.Is_SpeedCanon, GameControl.Is_FreezeTime, GameControl.Is_SuperBar }, on => on);
        Assert.True(Game.PlayUntil(() => Object.FindObjectsOfType<BallControl>().Length > 0, 120));
        Assert.Null(Game.Text("EndScore"));
    }

    [Fact]
    public void ReviveOfferClosedOrTimedOutEndsTheRun()
    {
        // Closing the offer ends the run; in the next run the untouched offer ends it after about
        // 5.5 seconds, with the video left unwatched and still ready.
        Run.Begin();
        Game.PlayUntil(Run.VideoReady, 400);
        Run.Die();
        Game.Click("ReviveClose");
        Assert.NotNull(Game.Text("EndScore"));
        Assert.DoesNotContain("ReviveWatch", Run.Buttons());
        Run.Continue();

        Game.Click("Play");
        Run.Die();
        float t0 = Time.time;
        Assert.True(Game.PlayUntil(() => Game.Text("EndScore") != null, 600));
        Assert.InRange(Time.time - t0, 5.4f, 5.6f);
        Assert.DoesNotContain("ReviveWatch", Run.Buttons());
        Assert.True(Run.VideoReady());
    }
}

/// <summary>Shortcuts into a run: blocks from the game's own pool, a death, the saved profile.</summary>
static class Run
{
    /// <summary>
    /// The GameControl singleton of the running scene.
    /// </summary>
    public static GameControl Gc => SingletonMono<GameControl>.Instance;

    /// <summary>A returning player (Game.Profile unless given) presses Play.</summary>
    public static void Begin(UserData saved = null)
    {
        Game.Start(saved ?? Game.Profile());
        Game.Click("Play");
    }

    public static ShapeControl Block(ShapeType type, float y, int hp = 1)
    {
        // Takes a Shape0 block from the pool, places it at x 0 at the given height and sets it up
        // with that HP and type.
        ShapeControl block = PrefabGame.Get<ShapeControl>("Shape0");
        block.transform.position = new Vector3(0f, y, 0f);
        block.InitShape(hp, hp + 1, type);
        return block;
    }

    public static void Clear()
    {
        // Destroys each block found, leaving the board empty.
        foreach (ShapeControl block in Object.FindObjectsOfType<ShapeControl>())
        {
            block.Destroy();
        }
    }

    /// <summary>Starts a run, empties the board, stacks blocks of 1 over the gun and plays until all are broken.</summary>
    public static void Break(params ShapeType[] types)
    {
        Begin();
        Clear();
        // Blocks of 1 HP stacked from -2.5 upward, 1.05 apart, the first one lowest.
        ShapeControl[] blocks = types.Select((t, i) => Block(t, -2.5f + 1.05f * i)).ToArray();
        // A block counts as broken once its collider is off.
        Assert.True(Game.PlayUntil(() => blocks.All(b => !b.collider2d.enabled), 300));
    }

    /// <summary>A strong player's run, played until the end-of-level row of seven star blocks comes in.</summary>
    public static void ToLevelEnd()
    {
        UserData saved = Game.Profile();
        // Ball power 200 and six starting balls break rows fast enough to reach the level end.
        saved.lvl_ball_power = 200;
        saved.lvl_start_ball = 6;
        Begin(saved);
        // The end row is found at spawn height, one shape gap above the top marker, as seven Star
        // blocks there.
        float spawnY = Gc.top.position.y + GlobalVar.Shape_Gap;
        Assert.True(Game.PlayUntil(() => Object.FindObjectsOfType<ShapeControl>()
            .Count(s => s.shapeType == ShapeType.Star && Mathf.Abs(s.transform.position.y - spawnY) < 0.01f) == 7));
    }

    /// <summary>A block dropped under the die line ends the run at the next frame.</summary>
    public static ShapeControl Die()
    {
        // 1000 HP keeps the block from being broken before the frame that ends the run.
        ShapeControl block = Block(ShapeType.Normal, -3.6f, 1000);
        Game.Frames(1);
        return block;
    }

    /// <summary>The end screen's Continue, played until the menu is back.</summary>
    public static void Continue()
    {
        Game.Click("EndContinue");
        Assert.True(Game.PlayUntil(() => Buttons().Contains("Play"), 300));
    }

    public static bool VideoReady() => AdsControl.Instance.IsVideoReady();

    /// <summary>
    /// Only enabled buttons count as shown.
    /// </summary>
    public static List<string> Buttons() =>
        Object.FindObjectsOfType<Button>().Where(b => b.enabled).Select(b => b.name).ToList();

    /// <summary>
    /// Reads the profile back from PlayerPrefs JSON, to check what was saved rather than what is in
    /// memory.
    /// </summary>
    public static UserData Saved() => JsonUtility.FromJson<UserData>(PlayerPrefs.GetString(TagDefine.saveData));
}
