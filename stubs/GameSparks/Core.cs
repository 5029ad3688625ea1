// Stand-in for the GameSparks SDK (GameSparks.Core, GameSparks.Api.Messages): plain, in-process; not the real SDK.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace GameSparks.Core
{
    public class GSData
    {
        public IDictionary<string, object> BaseData;

        public GSData(IDictionary<string, object> data)
        {
            BaseData = data;
        }

        public string JSON
        {
            get { return JsonSerializer.Serialize(BaseData); }
        }
    }
}

namespace GameSparks.Api.Messages
{
    public class NewHighScoreMessage
    {
        public static event Action<NewHighScoreMessage> Listener;

        public string LeaderboardName;

        /// <summary>
        /// Runs listeners inside Send; the SDK receives this message pushed from the service.
        /// </summary>
        internal static void Raise(NewHighScoreMessage message)
        {
            if (Listener != null)
                Listener(message);
        }
    }
}
