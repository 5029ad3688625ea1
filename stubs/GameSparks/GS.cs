// Stand-in for the GameSparks online service (the game's server): plain, in-process, kept in one file; not the real service.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameSparks
{
    /// <summary>
    /// The server's store: players, their saved data and the LEADERBOARD_WORLD board, kept in
    /// <persistentDataPath>/GameSparks.json. The logged-in player is this process's session.
    /// </summary>
    public static class GS
    {
        public const string LEADERBOARD_WORLD = "LEADERBOARD_WORLD";

        /// <summary>Id of the player logged in by registration or authentication; null when none.</summary>
        public static string sessionUserId;

        public class Player
        {
            public string id;
            public string userName;
            public string password;
            public string displayName;
            public string jsonData;
            public int lastScore;
            public int? score;
            public int level;
        }

        public class Store
        {
            public List<Player> players = new List<Player>();

            public Player Session()
            {
                return players.FirstOrDefault(p => p.id == sessionUserId);
            }

            /// <summary>The board: players with a score, best first (rank 1 is index 0).</summary>
            public List<Player> Board()
            {
                return players.Where(p => p.score != null).OrderByDescending(p => p.score.Value).ToList();
            }
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        static string FilePath
        {
            get { return Path.Combine(UnityEngine.Application.persistentDataPath, "GameSparks.json"); }
        }

        public static Store Load()
        {
            return File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), options) : new Store();
        }

        public static void Save(Store store)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(store, options));
        }

        /// <summary>A board entry as the service sends it.</summary>
        public static Dictionary<string, object> Entry(List<Player> board, Player p)
        {
            return new Dictionary<string, object>
            {
                { "rank", (long)(board.IndexOf(p) + 1) }, { "userId", p.id }, { "userName", p.displayName ?? "" },
                { "country", "" }, { "Score", p.score.Value }, { "Level", p.level }
            };
        }
    }
}
