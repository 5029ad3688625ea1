// Stand-in for the GameSparks SDK's requests (GameSparks.Api.Requests), answered by the in-process server GS: not the real SDK.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;

namespace GameSparks.Api.Requests
{
    /// <summary>
    /// Send reads the store and runs the request for the session's player at once (errors when there is
    /// none, except for registration and authentication); the callback gets the response on a later frame.
    /// </summary>
    public abstract class GSTypedRequest<TResponse> where TResponse : GSTypedResponse, new()
    {
        protected bool needsSession = true;

        /// <summary>
        /// Answers at once from the local file, whatever the network; the SDK's request goes to the
        /// service and can fail when that can't be reached.
        /// </summary>
        public void Send(Action<TResponse> callback)
        {
            GS.Store store = GS.Load();
            GS.Player player = store.Session();
            TResponse response = new TResponse();
            Dictionary<string, object> json = new Dictionary<string, object> { { "@class", "." + typeof(TResponse).Name } };
            if (needsSession && player == null)
                Fail(response, json, "authentication", "NOT_AUTHORISED");
            else
                Run(store, player, response, json);
            response.JSONString = JsonSerializer.Serialize(json);
            GSAnswers.Add(() => callback(response));
        }

        /// <summary>Does the request; fills the response and its JSON, or fails it.</summary>
        protected abstract void Run(GS.Store store, GS.Player player, TResponse response, Dictionary<string, object> json);

        protected static void Fail(TResponse response, Dictionary<string, object> json, string key, string value)
        {
            Dictionary<string, object> error = new Dictionary<string, object> { { key, value } };
            response.Errors = new GSData(error);
            json["error"] = error;
        }
    }

    /// <summary>
    /// Calls back with the answers on the main thread, in the order sent, from the frame after each was
    /// sent. Made when first needed, kept across scene loads and made again when gone.
    /// </summary>
    public class GSAnswers : MonoBehaviour
    {
        static GSAnswers instance;
        readonly Queue<(int frame, Action answer)> answers = new Queue<(int, Action)>();

        internal static void Add(Action answer)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("GSAnswers");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<GSAnswers>();
            }
            instance.answers.Enqueue((Time.frameCount, answer));
        }

        void Update()
        {
            while (answers.Count > 0 && answers.Peek().frame < Time.frameCount)
                answers.Dequeue().answer();
        }
    }

    public class RegistrationRequest : GSTypedRequest<RegistrationResponse>
    {
        string displayName, userName, password;

        public RegistrationRequest()
        {
            needsSession = false;
        }

        public RegistrationRequest SetDisplayName(string displayName) { this.displayName = displayName; return this; }
        public RegistrationRequest SetUserName(string userName) { this.userName = userName; return this; }
        public RegistrationRequest SetPassword(string password) { this.password = password; return this; }

        protected override void Run(GS.Store store, GS.Player player, RegistrationResponse response, Dictionary<string, object> json)
        {
            if (store.players.Any(p => p.userName == userName))
            {
                Fail(response, json, "USERNAME", "TAKEN");
                return;
            }
            player = new GS.Player { id = Guid.NewGuid().ToString("N").Substring(0, 24), userName = userName, password = password, displayName = displayName };
            store.players.Add(player);
            GS.Save(store);
            GS.sessionUserId = response.UserId = player.id;
            json["userId"] = player.id;
            json["displayName"] = displayName;
            json["newPlayer"] = true;
        }
    }

    public class AuthenticationRequest : GSTypedRequest<AuthenticationResponse>
    {
        string userName, password;

        public AuthenticationRequest()
        {
            needsSession = false;
        }

        public AuthenticationRequest SetUserName(string userName) { this.userName = userName; return this; }
        public AuthenticationRequest SetPassword(string password) { this.password = password; return this; }

        protected override void Run(GS.Store store, GS.Player player, AuthenticationResponse response, Dictionary<string, object> json)
        {
            player = store.players.FirstOrDefault(p => p.userName == userName && p.password == password);
            if (player == null)
            {
                Fail(response, json, "DETAILS", "UNRECOGNISED");
                return;
            }
            GS.sessionUserId = response.UserId = player.id;
            json["userId"] = player.id;
            json["displayName"] = player.displayName;
            json["newPlayer"] = false;
        }
    }

    /// <summary>The game's events: EVENT_POST_SCORE, EVENT_POST_SCORE_LAST_RUN, EVENT_SAVE, EVENT_LOAD.</summary>
    public class LogEventRequest : GSTypedRequest<LogEventResponse>
    {
        string eventKey;
        Dictionary<string, object> attributes = new Dictionary<string, object>();

        public LogEventRequest SetEventKey(string eventKey) { this.eventKey = eventKey; return this; }
        public LogEventRequest SetEventAttribute(string key, object value) { attributes[key] = value; return this; }

        protected override void Run(GS.Store store, GS.Player player, LogEventResponse response, Dictionary<string, object> json)
        {
            // Only these event keys are known here; with the service, each game defines its
            // events, and what they do, on the server.
            switch (eventKey)
            {
                case "EVENT_POST_SCORE":
                    // Here a missing Score or Level attribute throws out of Send; the SDK reports
                    // a request's errors in its response instead.
                    int score = Convert.ToInt32(attributes["Score"]);
                    if (player.score == null || score > player.score.Value)
                    {
                        player.score = score;
                        player.level = Convert.ToInt32(attributes["Level"]);
                        GS.Save(store);
                        NewHighScoreMessage.Raise(new NewHighScoreMessage { LeaderboardName = GS.LEADERBOARD_WORLD });
                    }
                    break;
                case "EVENT_POST_SCORE_LAST_RUN":
                    player.lastScore = Convert.ToInt32(attributes["SCORE"]);
                    GS.Save(store);
                    break;
                case "EVENT_SAVE":
                    player.jsonData = (string)attributes["JSON_DATA"];
                    GS.Save(store);
                    break;
                case "EVENT_LOAD":
                    if (player.jsonData == null)
                    {
                        Fail(response, json, "playerJsonData", "NOT_SAVED");
                        break;
                    }
                    Dictionary<string, object> data = new Dictionary<string, object> { { "playerJsonData", player.jsonData } };
                    response.ScriptData = new GSData(data);
                    json["scriptData"] = data;
                    break;
                default:
                    Fail(response, json, "eventKey", "INVALID");
                    break;
            }
        }
    }

    public class ChangeUserDetailsRequest : GSTypedRequest<ChangeUserDetailsResponse>
    {
        string displayName;

        public ChangeUserDetailsRequest SetDisplayName(string displayName) { this.displayName = displayName; return this; }

        protected override void Run(GS.Store store, GS.Player player, ChangeUserDetailsResponse response, Dictionary<string, object> json)
        {
            player.displayName = displayName;
            GS.Save(store);
        }
    }

    /// <summary>Answers, for each board named, a list with the player's entry (empty when not on it).</summary>
    public class LeaderboardsEntriesRequest : GSTypedRequest<LeaderboardsEntriesResponse>
    {
        List<string> leaderboards = new List<string>();

        public LeaderboardsEntriesRequest SetLeaderboards(List<string> leaderboards) { this.leaderboards = leaderboards; return this; }

        protected override void Run(GS.Store store, GS.Player player, LeaderboardsEntriesResponse response, Dictionary<string, object> json)
        {
            List<GS.Player> board = store.Board();
            foreach (string name in leaderboards)
            {
                List<object> entries = new List<object>();
                if (name == GS.LEADERBOARD_WORLD && player.score != null)
                    entries.Add(GS.Entry(board, player));
                json[name] = entries;
            }
        }
    }

    /// <summary>Answers the player's entry with up to n entries above and n below (none when not on the board).</summary>
    public class AroundMeLeaderboardRequest : GSTypedRequest<AroundMeLeaderboardResponse>
    {
        string shortCode;
        int entryCount;

        public AroundMeLeaderboardRequest SetLeaderboardShortCode(string shortCode) { this.shortCode = shortCode; return this; }
        public AroundMeLeaderboardRequest SetEntryCount(long entryCount) { this.entryCount = (int)entryCount; return this; }

        protected override void Run(GS.Store store, GS.Player player, AroundMeLeaderboardResponse response, Dictionary<string, object> json)
        {
            if (shortCode != GS.LEADERBOARD_WORLD)
            {
                Fail(response, json, "leaderboardShortCode", "INVALID");
                return;
            }
            List<GS.Player> board = store.Board();
            int i = board.IndexOf(player);
            int first = Math.Max(0, i - entryCount);
            List<Dictionary<string, object>> entries = i < 0 ? new List<Dictionary<string, object>>()
                : board.GetRange(first, Math.Min(board.Count, i + entryCount + 1) - first).Select(p => GS.Entry(board, p)).ToList();
            response.Data = entries.Select(e => new AroundMeLeaderboardResponse.LeaderboardData(e)).ToList();
            json["leaderboardShortCode"] = shortCode;
            json["data"] = entries;
        }
    }
}
