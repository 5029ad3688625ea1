/*
 * Wraps the GameSparks service: it logs the player in, posts scores, reads leaderboard ranks,
 * renames the player, and saves or loads the profile JSON through custom cloud events. Every
 * request is asynchronous, and results land in static fields or in the singleton's
 * aroundMeLeaderboardResponse when a response callback fires. GameData.userData must already be
 * loaded, because most paths read it directly. A display name still waiting to be uploaded is
 * tracked by isInputNameSaveToClould, and the upload is retried after registration, authentication
 * and cloud load.
 */
using System.Collections.Generic;

using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

using UnityEngine;
using MyTween;
using SimpleJSON;
using System;

public class GameSparksManager : SingletonPersistent<GameSparksManager>
{

    /// <summary>
    /// Single slot for the caller waiting on rank data; each Request_PostScoreWorld call overwrites
    /// any callback still pending.
    /// </summary>
    public static System.Action GetRank_CallBack = null;

    const string LEADERBOARD_WORLD = "LEADERBOARD_WORLD";

    public static List<string> list_leaderboard = new List<string>();// All Leaderboard: LEADERBOARD_WORLD

    public static bool? isNewUser = false;

    /// <summary>
    /// -1 means the rank is not yet known; PostScore resets rank_world to it before posting.
    /// </summary>
    public static int rank_world = -1;
    public static int rank_last = -1;

    public static string userID = string.Empty;
    public static bool isLogin = false;


    public void Init()
    {
        // The list is cleared before refilling, so calling Init again still leaves exactly one
        // leaderboard code in it.
        GameSparks.Api.Messages.NewHighScoreMessage.Listener += HighScoreMessageHandler;
        list_leaderboard.Clear();
        list_leaderboard.Add(LEADERBOARD_WORLD);
    }

    void Start()
    {
        Init();
    }

    public void Authentication()
    {
        // Registers only when no account is stored yet and a display name has been entered;
        // otherwise the stored credentials are used. The random string serves as both user name
        // and password, and it is kept locally only after registration succeeds.
        if (GameData.userData.gameSpark_username == string.Empty && GameData.userData.displayName != string.Empty)
        {
            //new request for create a new user
            string newPass = MyUtils.GenerateRandomPassword();            
            new GameSparks.Api.Requests.RegistrationRequest()
                        .SetDisplayName(GameData.userData.displayName)
                        .SetUserName(newPass)
                        .SetPassword(newPass).Send((response) =>
            {
                if (response.HasErrors)
                {
                    Debug.Log("Error RegistrationResponse ...");
                    Debug.Log("response:" + response.Errors.JSON);
                }
                else
                {
                    GameData.userData.gameSpark_username = newPass;
                    GameData.userData.gameSpark_password = newPass;
                    
                    GameData.Save();

                    Debug.Log("Response RegistrationResponse:" + response.UserId);
                    isLogin = true;
                    userID = response.UserId;
                    // Uploads a name entered before login once the session exists;
                    // Request_changename returns early when there is no login.
                    if(isLogin == true && GameData.userData.isInputName == true && GameData.userData.isInputNameSaveToClould == false)
                    {
                        Request_changename(GameData.userData.displayName);
                    }
                }
            });
        }
        else
        {
            new AuthenticationRequest()
                        .SetUserName(GameData.userData.gameSpark_username)
                        .SetPassword(GameData.userData.gameSpark_password).Send((response) =>
            {
                if (response.HasErrors)
                {
                    Debug.Log("Error AuthenticationResponse ...");
                    Debug.Log("response:" + response.Errors.JSON);
                }
                else
                {
                    Debug.Log("Suceed AuthenticationResponse ...");
                    Debug.Log("response:" + response.UserId);
                    isLogin = true;
                    userID = response.UserId;                    
                    if(isLogin == true && GameData.userData.isInputName == true && GameData.userData.isInputNameSaveToClould == false)
                    {
                        Request_changename(GameData.userData.displayName);
                    }
                }
            });
        }
    }
    #region PostScore
            
    public static void PostScore( int level, int score )
    {
        // Cleared so a stale rank is not shown while the post is in flight. No callback is
        // registered here, so the chained rank fetch invokes nothing.
        rank_world = -1;
        
        Request_PostScoreWorld(level, score, null);       
    }    
        
  
    public static void Request_PostScoreLastRun(int score)
    {
        // A separate event from EVENT_POST_SCORE; its response is only logged and no rank is
        // fetched.
        new LogEventRequest().SetEventKey("EVENT_POST_SCORE_LAST_RUN")
                .SetEventAttribute("SCORE", score).Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        Debug.Log("-->response EVENT_POST_SCORE_LAST_RUN:" + response.JSONString);
                    }
                    else
                    {
                        Debug.Log("Error Posting Score...");
                        Debug.Log("response:" + response.Errors.JSON);
                    }
                });
    }
    #endregion

    #region LogEvent
    public static void Request_PostScoreWorld(int level, int score, System.Action callback = null)
    {
        // Stored before sending so the rank lookup chained from the response can find it.
        GetRank_CallBack = callback;
        new LogEventRequest().
                             SetEventKey("EVENT_POST_SCORE").
                                        SetEventAttribute("Level", level).
                                        SetEventAttribute("Score", score).Send((response) =>
            {
                if (!response.HasErrors)
                {
                    Debug.Log("-->response EVENT_POST_SCORE..." + response.JSONString);
                    // The rank is fetched only after the post succeeds, so the around-me list
                    // includes the new score. On failure the callback stays stored and is never
                    // invoked.
                    Request_GetRankAroundMe();
                }
                else
                {
                    Debug.Log("Error Posting Score...");
                    Debug.Log("response:" + response.Errors.JSON);
                }
            });
    }
    #endregion

    #region LeaderboardsEntriesRequest
    public static void Request_GetRank( bool force = false)
    {
        new GameSparks.Api.Requests.LeaderboardsEntriesRequest().SetLeaderboards(list_leaderboard).Send((response) =>
        {
            if (!response.HasErrors)
            {
                Debug.Log("response LeaderboardsEntriesRequest..." + response.JSONString);                

                JSONNode json_parse = JSON.Parse(response.JSONString);
                // Takes the rank of the first entry returned for the world board. Unlike the
                // around-me path, this leaves the callback set after calling it.
                rank_world = json_parse[LEADERBOARD_WORLD][0]["rank"].AsInt;               
                if(GetRank_CallBack != null)                
                    GetRank_CallBack();             
                
            }
            else
            {
                Debug.Log("Error Retrieving Leaderboard Data...");
            }
        });
    }
    #endregion

    #region AroundMeLeaderboardRequest

    public AroundMeLeaderboardResponse aroundMeLeaderboardResponse = null;
    public static void Request_GetRankAroundMe()
    {
        // Nulled first so readers can tell a pending or failed fetch from a completed one.
        SingletonPersistent<GameSparksManager>.Instance.aroundMeLeaderboardResponse = null;
        // Requests 4 entries around the player on the world board.
        new GameSparks.Api.Requests.AroundMeLeaderboardRequest().SetLeaderboardShortCode(LEADERBOARD_WORLD).SetEntryCount(4).Send((response) =>
        {
            if (!response.HasErrors)
            {
                Debug.Log("response AroundMeLeaderboardResponse..." + response.JSONString);

                SingletonPersistent<GameSparksManager>.Instance.aroundMeLeaderboardResponse = response;
                // get rank                
                if (GetRank_CallBack != null)
                {                    
                    GetRank_CallBack();
                    // Cleared after one call so a later fetch does not fire it again.
                    GetRank_CallBack = null;
                }
            }
            else
            {
                Debug.Log("Error Retrieving AroundMeLeaderboardResponse Data...");
            }
        });
    }
    #endregion

    #region ChangeUserDetailsRequest   

    public static void Request_changename( string nameTo)
    {
        // Without a session the request is skipped silently, and the pending flag stays false so a
        // later login retries it.
        if (isLogin == false)
            return;
       
        new GameSparks.Api.Requests.ChangeUserDetailsRequest().SetDisplayName( nameTo ).Send((response) =>
        {
            if (!response.HasErrors)
            {
                Debug.Log("response ChangeUserDetailsRequest succeeded");

                // Local state changes only after the server accepts the name. Setting the flag
                // stops the post-login retries, and the profile is then saved both to PlayerPrefs
                // and to the cloud.
                GameData.userData.displayName = nameTo;
                GameData.userData.isInputNameSaveToClould = true;

                GameData.Save();
                GameData.SaveToCloud();
            }
            else
            {
                Debug.Log("Error Retrieving ChangeUserDetailsRequest Data...");
            }
        });
    }

    #endregion


    #region Save into cloud
    public static void Request_SaveToCloud( string jsonData )
    {
        new LogEventRequest().SetEventKey("EVENT_SAVE")
                        .SetEventAttribute("JSON_DATA", jsonData).Send((response) =>
            {
                if (!response.HasErrors)
                {
                    Debug.Log("-->response EVENT_SAVE..." + response.JSONString);
                }
                else
                {
                    Debug.Log("Error EVENT_SAVE...");
                    Debug.Log("response:" + response.Errors.JSON);
                }
            });
    }

    public static void Request_LoadFromCloud()
    {
        new LogEventRequest().SetEventKey("EVENT_LOAD").Send((response) =>
        {
            if (!response.HasErrors)
            {
                Debug.Log("-->response EVENT_LOAD..." + response.JSONString);

                GSData data = response.ScriptData;

                //Access the JSON data inside the CloudCode response.
                GameData.userData = JsonUtility.FromJson<UserData>((string)data.BaseData["playerJsonData"]);
                
                if (GameData.userData.isInputName == true && GameData.userData.isInputNameSaveToClould == false)
                {
                    Request_changename(GameData.userData.displayName);
                }               
            }
            else
            {
                Debug.Log("Error EVENT_LOAD...");
                Debug.Log("response:" + response.Errors.JSON);
            }
        });
    }
    #endregion

    private void HighScoreMessageHandler(GameSparks.Api.Messages.NewHighScoreMessage _message)
    {
        Debug.Log("NEW HIGH SCORE \n " + _message.LeaderboardName);
    }
    
    public static int GetRank_Last()
    {     
        // Returns the cached field; no request is sent.
        return rank_last;
    }
    public static int GetRank_World()
    {
        return rank_world;
    }
}
