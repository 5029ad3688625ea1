/*
 * Checks how stars are spent and earned and how the profile is kept: upgrade buttons, prices and
 * caps, shop purchases and restores answered by Store, the remove-ads setting with the banner and
 * interstitials, and GameData's load, save and clamping rules. Saved reads the JSON stored under
 * TagDefine.saveData back into a UserData. An assertion on it therefore proves that a value
 * reached PlayerPrefs, not just GameData.userData. Several tests set fields on GameData.userData
 * directly, then call Refresh or click buttons and read the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>Upgrades, the shop, remove ads and the saved profile.</summary>
public class ShopAndProfileTests
{
    /// <summary>The profile as saved in PlayerPrefs.</summary>
    public static UserData Saved() => JsonUtility.FromJson<UserData>(PlayerPrefs.GetString(TagDefine.saveData));

    [Fact]
    public void UpgradesPayStarsLevelUpAndSaveThenOpenTheShopWhenShort()
    {
        Game.Start(Game.Profile(460));
        // Expected balances from 460 stars: the four upgrades cost 50, 125, 100 and 175 in turn,
        // ending at 10.
        int[] stars = { 410, 285, 185, 10 };
        string[] names = { "StartBalls", "BallPower", "FireRate", "BarLength" };
        for (int i = 0; i < 4; i++)
        {
            Game.Click("Upgrade" + names[i]);
            UserData saved = Saved();
            Assert.Equal(stars[i], saved.star);
            // Picks the level field that matches this pass; each upgrade goes from its starting
            // level to 2.
            Assert.Equal(2, new[] { saved.lvl_start_ball, saved.lvl_ball_power, saved.lvl_fire_rate, saved.lvl_bar_lenght }[i]);
            Assert.Equal("2", Game.Text(names[i] + "Level"));
        }
        Assert.Equal("10", Game.Text("MenuStars"));
        Assert.Equal("75", Game.Text("StartBallsPrice"));
        // Upgrades take effect in play at once: the gun clip and the static ballPower follow the
        // new level.
        Assert.Equal(2, GameControl.Instance.gun.clip);
        Assert.Equal(2, GameControl.ballPower);

        // Start balls now cost 75 with only 10 stars left, so this click must change nothing, show
        // the notice and open the shop.
        Game.Click("UpgradeStartBalls");
        Assert.Equal(2, GameData.userData.lvl_start_ball);
        Assert.Equal(10, GameData.userData.star);
        string screen = Game.Screen();
        Assert.Contains("Notice: Not enough star!", screen);
        Assert.Contains("Buy_stars_500", screen);
    }

    [Fact]
    public void UpgradePricesRiseToTheirCapsGreyWhenUnaffordableAndMaxOut()
    {
        Game.Start(Game.Profile());
        UI_Upgrade up = GameControl.Instance.ui_upgrade;
        UserData u = GameData.userData;
        string[] Prices() => new[] { "StartBalls", "BallPower", "FireRate", "BarLength" }.Select(n => Game.Text(n + "Price")).ToArray();

        (u.lvl_start_ball, u.lvl_ball_power, u.lvl_fire_rate, u.lvl_bar_lenght, u.star) = (3, 5, 24, 4, 400);
        // At levels 3, 5, 24 and 4 the prices are 100, 225, 2400 and 400. With 400 stars, start
        // balls and bar length show color1, while fire rate at 2400 shows color2. So color1 marks
        // what can be bought, and a price equal to the balance counts as affordable.
        up.Refresh();
        Assert.Equal(new[] { "100", "225", "2400", "400" }, Prices());
        Assert.Equal(up.color1, up.up_start_ball.btn.image.color);
        Assert.Equal(up.color1, up.up_bar_length.btn.image.color);
        Assert.Equal(up.color2, up.up_fire_rate.btn.image.color);
        // At 399 the 400-star bar length turns color2 while ball power at 225 stays color1. At
        // 224, ball power turns color2 as well.
        u.star = 399;
        up.Refresh();
        Assert.Equal(up.color2, up.up_bar_length.btn.image.color);
        Assert.Equal(up.color1, up.up_ball_power.btn.image.color);
        u.star = 224;
        up.Refresh();
        Assert.Equal(up.color2, up.up_ball_power.btn.image.color);

        (u.lvl_start_ball, u.lvl_ball_power) = (11, 6);
        up.Refresh();
        // Start balls stop at 300 and ball power at 250 by levels 11 and 6; raising the levels to
        // 30 and 12 leaves the prices there.
        Assert.Equal(new[] { "300", "250" }, Prices().Take(2));
        (u.lvl_start_ball, u.lvl_ball_power) = (30, 12);
        up.Refresh();
        Assert.Equal(new[] { "300", "250" }, Prices().Take(2));

        (u.lvl_bar_lenght, u.star) = (9, 2400 + 775);
        // The balance is the fire-rate price of 2400 plus 775 for bar length at level 9, so both
        // buys leave exactly 0 and take both upgrades to their maximum.
        up.Refresh();
        Game.Click("UpgradeFireRate");
        Game.Click("UpgradeBarLength");
        Assert.Equal(0, Saved().star);
        string screen = Game.Screen();
        Assert.Contains("FireRateMax (off)", screen);
        Assert.Contains("BarLengthMax (off)", screen);
        Assert.DoesNotContain("UpgradeFireRate", screen);
        Assert.DoesNotContain("UpgradeBarLength", screen);
    }

    [Fact]
    public void ShopBuyAnsweredUnpaidGrantsNothingAndTellsThePlayer()
    {
        Game.Start(Game.Profile());
        Game.Click("Shop");
        // Store answers unpaid unless answersPaid is set, so the default 50 stars stay.
        Game.Click("Buy_stars_500");
        Assert.Equal(50, GameData.userData.star);
        Assert.Contains("Notice: Purchase failed", Game.Screen());
        Game.Click("Restore");
        Assert.Contains("Notice: Nothing to restore", Game.Screen());
        Game.Click("ShopClose");
        Assert.DoesNotContain("Buy_stars_500", Game.Screen());
        Game.Click("Shop");
        Assert.Contains("Buy_stars_500", Game.Screen());

        // An unpaid remove-ads leaves the flag false, keeps the banner and leaves the button
        // enabled.
        Game.Click("RemoveAds");
        Assert.False(Saved().is_remove_ads);
        Assert.NotNull(BannerView.Shown);
        Assert.DoesNotContain("RemoveAds (off)", Game.Screen());
    }

    [Fact]
    public void PaidPurchasesGrantStarsAndRemoveAdsAndRestoreGivesRemoveAdsBack()
    {
        Game.Start(Game.Profile());
        Store.answersPaid = true;
        Game.Click("Shop");
        Game.Click("Buy_stars_1500");
        // 1500 bought plus the default 50 gives 1550, and the menu prints it with a thousands
        // separator.
        Assert.Equal(1550, Saved().star);
        Assert.Equal("1,550", Game.Text("MenuStars"));
        // Restore does not give star packs again, so the balance stays at 1550.
        Game.Click("Restore");
        Assert.Equal(1550, GameData.userData.star);
        Assert.Contains("Notice: Nothing to restore", Game.Screen());

        Game.Click("RemoveAds");
        Assert.True(Saved().is_remove_ads);
        Assert.Null(BannerView.Shown);
        Assert.Contains("RemoveAds (off)", Game.Screen());

        // A new install on the same store account.
        List<string> owned = Store.owned.ToList();
        // The owned list is copied before Game.Start and added back after it, so the fresh profile
        // faces the same store purchases.
        Game.Start(Game.Profile());
        Store.owned.AddRange(owned);
        Assert.NotNull(BannerView.Shown);
        Game.Click("Shop");
        Game.Click("Restore");
        // Restore brings back remove-ads from the owned list and hides the banner, while stars
        // stay at the fresh 50.
        Assert.True(Saved().is_remove_ads);
        Assert.Null(BannerView.Shown);
        Assert.Equal(50, GameData.userData.star);
        Assert.Contains("RemoveAds (off)", Game.Screen());
    }

    [Fact]
    public void SavedRemoveAdsHidesTheBannerAndInterstitialsAndDisablesTheButton()
    {
        UserData p = Game.Profile();
        p.is_remove_ads = true;
        Game.Start(p);
        // Plays past frame 300 so that any delayed ad setup has had time to run.
        Game.PlayUntil(() => Time.frameCount > 300);
        Assert.Null(BannerView.Shown);
        Assert.False(AdsControl.Instance.Is_Interstitial_ready());
        Assert.Contains("RemoveAds (off)", Game.Screen());
    }

    [Fact]
    public void SavedProfileLoadsIntoTheMenuAndSavesBack()
    {
        UserData p = Game.Profile(1234);
        (p.bestLevel, p.bestScore) = (7, 4567);
        p.listInvite.Add("friend1");
        Game.Start(p);
        Assert.Equal("7", Game.Text("MenuBestLevel"));
        Assert.Equal("4,567", Game.Text("MenuBestScore"));
        Assert.Equal("1,234", Game.Text("MenuStars"));
        Assert.Equal(new[] { "friend1" }, GameData.userData.listInvite);

        // Star(6) takes 1234 to 1240. Saving, clearing userData and loading again proves the
        // values come back from PlayerPrefs.
        GameData.Star(6);
        GameData.Save();
        GameData.userData = null;
        GameData.Load();
        Assert.Equal(1240, GameData.userData.star);
        Assert.Equal(7, GameData.userData.bestLevel);
    }

    [Fact]
    public void StarsNeverGoBelowZeroAndBestsKeepTheMaximum()
    {
        Game.Start(Game.Profile(30));
        // 30 − 10 leaves 20, and taking 21 more would reach −1, so the balance stops at 0.
        GameData.Star(-10);
        Assert.Equal(20, GameData.userData.star);
        GameData.Star(-21);
        Assert.Equal(0, GameData.userData.star);

        GameData.Level(5);
        // Lower values after higher ones (3 after 5, 799 after 800) leave the bests unchanged.
        GameData.Level(3);
        GameData.Score(800);
        GameData.Score(799);
        Assert.Equal(5, GameData.userData.bestLevel);
        Assert.Equal(800, GameData.userData.bestScore);
    }

    [Fact]
    public void NewDayCheckSavesOnlyOnANewDay()
    {
        Game.Start(Game.Profile());
        // Today as a count of days since the DateTime tick origin, the same unit as Totaldays.
        double today = new TimeSpan(DateTime.Now.Ticks).TotalDays;
        // 99 is set only in memory; on the same day RefreshNewDay does not save, so the stored
        // value stays 50.
        GameData.userData.star = 99;
        GameData.RefreshNewDay();
        Assert.Equal(50, Saved().star);

        // Moving Totaldays back a day makes the check save, writing both 99 and today's day count.
        GameData.userData.Totaldays = today - 1;
        GameData.RefreshNewDay();
        Assert.Equal(99, Saved().star);
        Assert.Equal(Math.Floor(today), Math.Floor(Saved().Totaldays));
    }

    [Fact]
    public void InviteListTakesEachFriendOnce()
    {
        Game.Start(Game.Profile());
        UserData u = GameData.userData;
        Assert.True(u.AddInviteFriends("a"));
        Assert.True(u.AddInviteFriends("b"));
        // A name already in the list is refused and the count stays at 2.
        Assert.False(u.AddInviteFriends("a"));
        Assert.Equal(2, u.Get_Invite_Amount());
        GameData.Save();
        Assert.Equal(new[] { "a", "b" }, Saved().listInvite);

        u.listInvite = null;
        // With a null list, adding returns false and the count reads 0.
        Assert.False(u.AddInviteFriends("c"));
        Assert.Equal(0, u.Get_Invite_Amount());
    }
}
