/*
 * Checks the GameSparks account flow as the game drives it: registration at start for a named
 * profile, score posts, rank, renaming, cloud save and load, login with the stored password, and
 * requests made while logged out. GS.Load reads the GameSparks data back so each test can compare
 * it with the profile in PlayerPrefs. Replies come in later frames, so each request is followed by
 * Game.Frames before the assertions. The last two tests cover RTData vector fields stored by
 * index.
 */
using System;
using System.IO;
using System.Linq;
using GameSparks;
using GameSparks.RT;
using UnityEngine;
using Xunit;

/// <summary>The online account, scores and cloud save; RT vectors.</summary>
public class OnlineTests
{
    [Fact]
    public void ANamedPlayerIsRegisteredPostsScoresRenamesAndSavesToTheCloud()
    {
        // A named profile is registered during start: the session player carries the saved
        // username, the name, and a cloud copy of the profile.
        Game.Start(Game.Profile());
        GS.Player me = GS.Load().Session();
        Assert.True(GameSparksManager.isLogin);
        Assert.Equal(me.id, GameSparksManager.userID);
        Assert.Equal("Tester", me.displayName);
        Assert.Equal(me.userName, ShopAndProfileTests.Saved().gameSpark_username);
        Assert.True(ShopAndProfileTests.Saved().isInputNameSaveToClould);
        Assert.Equal("Tester", JsonUtility.FromJson<UserData>(me.jsonData).displayName);

        int called = 0;
        // Console.Error is redirected to catch the high-score message and put back in finally, so
        // it is restored even if the request throws.
        StringWriter log = new StringWriter();
        TextWriter err = Console.Error;
        Console.SetError(log);
        try
        {
            GameSparksManager.Request_PostScoreWorld(4, 900, () => called++);
            Game.Frames(2);
        }
        finally
        {
            Console.SetError(err);
        }
        // The callback runs once for the post; the rank request after it must not call it again.
        Assert.Equal(1, called);
        Assert.Contains("NEW HIGH SCORE", log.ToString());
        // The around-me leaderboard holds only this player, with the posted score of 900, so the
        // world rank below is 1.
        var entry = Assert.Single(GameSparksManager.Instance.aroundMeLeaderboardResponse.Data);
        Assert.Equal(me.id, entry.UserId);
        Assert.Equal(900, Convert.ToInt32(entry.JSONData["Score"]));
        GameSparksManager.Request_GetRank();
        Game.Frames(1);
        Assert.Equal(1, GameSparksManager.GetRank_World());
        Assert.Equal(1, called);

        // Both requests are answered in the same frame; the rename must reach the session, the
        // saved profile and the cloud copy.
        GameSparksManager.Request_PostScoreLastRun(300);
        GameSparksManager.Request_changename("Renamed");
        Game.Frames(1);
        me = GS.Load().Session();
        Assert.Equal(300, me.lastScore);
        Assert.Equal("Renamed", me.displayName);
        Assert.Equal("Renamed", ShopAndProfileTests.Saved().displayName);
        Assert.Equal("Renamed", JsonUtility.FromJson<UserData>(me.jsonData).displayName);
    }

    [Fact]
    public void SaveToCloudReachesTheCloudAndLoadGivesTheProfileBack()
    {
        Game.Start(Game.Profile());
        GameData.userData.star = 321;
        GameData.userData.bestScore = 77;
        GameData.SaveToCloud();
        // Swapping in an empty profile means the values asserted below can only come from the
        // cloud load.
        GameData.userData = new UserData();
        GameSparksManager.Request_LoadFromCloud();
        Game.Frames(1);
        Assert.Equal(321, GameData.userData.star);
        Assert.Equal(77, GameData.userData.bestScore);
        Assert.Equal("Tester", GameData.userData.displayName);
    }

    [Fact]
    public void AWrongPasswordLeavesThePlayerLoggedOutAndTheRightOneLogsInAndSendsAnUnsentName()
    {
        Game.Start(Game.Profile());
        // Id and password are kept, then the next line logs the player out locally so
        // Authentication has to log in again.
        string id = GameSparksManager.userID;
        string password = GameData.userData.gameSpark_password;
        (GameSparksManager.isLogin, GameSparksManager.userID, GS.sessionUserId) = (false, string.Empty, null);

        // A wrong password must leave the player logged out and must not add a second player.
        GameData.userData.gameSpark_password = "wrong";
        GameSparksManager.Instance.Authentication();
        Game.Frames(1);
        Assert.False(GameSparksManager.isLogin);
        Assert.Equal(string.Empty, GameSparksManager.userID);
        Assert.Single(GS.Load().players);

        // With the right password, login restores the same id; the name marked as unsent reaches
        // the cloud two frames later and the flag is saved as set.
        GameData.userData.gameSpark_password = password;
        (GameData.userData.displayName, GameData.userData.isInputNameSaveToClould) = ("Olga", false);
        GameSparksManager.Instance.Authentication();
        Game.Frames(1);
        Assert.True(GameSparksManager.isLogin);
        Assert.Equal(id, GameSparksManager.userID);
        Assert.Single(GS.Load().players);
        Game.Frames(2);
        GS.Player me = GS.Load().Session();
        Assert.Equal("Olga", me.displayName);
        Assert.Equal("Olga", JsonUtility.FromJson<UserData>(me.jsonData).displayName);
        Assert.True(ShopAndProfileTests.Saved().isInputNameSaveToClould);
    }

    [Fact]
    public void RequestsWhileLoggedOutAnswerErrorsAndChangeNothing()
    {
        // A new player has entered no name and so is not logged in; each request must fail without
        // calling back, setting a rank, replacing the profile or creating a player.
        Game.Start();
        Assert.False(GameSparksManager.isLogin);
        UserData before = GameData.userData;
        bool called = false;
        GameSparksManager.Request_PostScoreWorld(2, 50, () => called = true);
        GameSparksManager.Request_GetRank();
        GameSparksManager.Request_LoadFromCloud();
        GameSparksManager.Request_changename("Nobody");
        Game.Frames(2);
        Assert.False(called);
        Assert.Null(GameSparksManager.Instance.aroundMeLeaderboardResponse);
        Assert.Equal(-1, GameSparksManager.rank_world);
        // The same reference: the load must not swap in another UserData.
        Assert.Same(before, GameData.userData);
        Assert.Empty(GS.Load().players);
    }

    [Fact]
    public void VectorsRoundTripUnderTheirIndex()
    {
        RTData d = new RTData()
            .SetVector2(1, new Vector2(1f, -2f))
            .SetVector3(2, new Vector3(3f, 4f, 5f))
            .SetVector4(3, new Vector4(6f, 7f, 8f, 9f));
        // Each vector is read back whole from the index it was stored under.
        Assert.Equal(new Vector2(1f, -2f), d.GetVector2(1));
        Assert.Equal(new Vector3(3f, 4f, 5f), d.GetVector3(2));
        Assert.Equal(new Vector4(6f, 7f, 8f, 9f), d.GetVector4(3));
    }

    [Fact]
    public void VectorsReadNullWhereAbsentOrTooShort()
    {
        RTData d = new RTData().SetVector2(1, new Vector2(1f, 2f)).SetVector3(2, new Vector3(3f, 4f, 5f));
        Assert.Null(d.GetVector2(7));
        Assert.Null(d.GetVector3(7));
        Assert.Null(d.GetVector4(7));
        // Index 1 holds two numbers, too few for a Vector3, and index 2 holds three, too few for a
        // Vector4, so both read null.
        Assert.Null(d.GetVector3(1));
        Assert.Null(d.GetVector4(2));
        // A longer entry reads as a shorter vector from its first numbers: the Vector3 (3, 4, 5)
        // gives (3, 4).
        Assert.Equal(new Vector2(3f, 4f), d.GetVector2(2));
    }
}
