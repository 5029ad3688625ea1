// Stand-in for the GameSparks SDK's responses (GameSparks.Api.Responses): plain, in-process; not the real SDK.
using System.Collections.Generic;
using System.Linq;
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    public class GSTypedResponse
    {
        /// <summary>The reply as the service sends it.</summary>
        public string JSONString;
        public GSData Errors;
        public GSData ScriptData;

        public bool HasErrors
        {
            get { return Errors != null; }
        }
    }

    public class RegistrationResponse : GSTypedResponse
    {
        public string UserId;
    }

    public class AuthenticationResponse : GSTypedResponse
    {
        public string UserId;
    }

    public class LogEventResponse : GSTypedResponse
    {
    }

    public class ChangeUserDetailsResponse : GSTypedResponse
    {
    }

    public class LeaderboardsEntriesResponse : GSTypedResponse
    {
    }

    public class AroundMeLeaderboardResponse : GSTypedResponse
    {
        public IEnumerable<LeaderboardData> Data = new List<LeaderboardData>();

        /// <summary>One board entry; JSONData holds all its fields, the board's own (Level, Score) too.</summary>
        public class LeaderboardData
        {
            public IDictionary<string, object> JSONData;

            public LeaderboardData(IDictionary<string, object> json)
            {
                JSONData = json;
            }

            public long? Rank { get { return (long)JSONData["rank"]; } }
            public string UserId { get { return (string)JSONData["userId"]; } }
            public string UserName { get { return (string)JSONData["userName"]; } }
            public string Country { get { return (string)JSONData["country"]; } }
        }
    }
}
