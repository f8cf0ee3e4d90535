// Stand-in for the Steam client API (Steamworks), a sign-in and leaderboard service that is not
// rebuilt here: only the calls the game makes. Steam starts when a user is named (setting
// STEAM_USER); boards live in memory, ranked by score ascending (golf), and are kept between runs
// in the file that STEAM_BOARDS names; STEAM_FRIENDS lists the user's friends by name, separated by
// commas. Downloads complete at the next RunCallbacks. A test may add other users, friends and
// entries.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Steamworks
{
    public struct CSteamID
    {
        public ulong m_SteamID;
        public CSteamID(ulong id) { m_SteamID = id; }
    }

    public struct SteamLeaderboard_t
    {
        public ulong m_SteamLeaderboard;
    }

    public struct LeaderboardEntry_t
    {
        public CSteamID m_steamIDUser;
        public int m_nGlobalRank;
        public int m_nScore;
    }

    public enum EResult { k_EResultOK = 1, k_EResultFail = 2, k_EResultBusy = 10, k_EResultIOFailure = 15 }

    public enum ELeaderboardDataRequest
    {
        k_ELeaderboardDataRequestGlobal = 0,
        k_ELeaderboardDataRequestFriends = 2
    }

    public class LeaderboardDownload
    {
        public bool done, failed;
        public LeaderboardEntry_t[] entries = new LeaderboardEntry_t[0];
        internal Func<LeaderboardEntry_t[]> fetch;
    }

    public static class SteamAPI
    {
        internal static string user;
        internal static readonly List<LeaderboardDownload> pending = new List<LeaderboardDownload>();
        // True while the service cannot be reached: downloads then fail.
        public static bool offline;
        // The boards' file: board name, user name and score a line, separated by tabs.
        internal static string boardsFile => Environment.GetEnvironmentVariable("STEAM_BOARDS");

        public static bool Init()
        {
            user = Environment.GetEnvironmentVariable("STEAM_USER");
            if (string.IsNullOrEmpty(user)) return false;
            SteamUser.id = SteamFriends.IdOf(user);
            if (!string.IsNullOrEmpty(boardsFile) && File.Exists(boardsFile))
                foreach (string[] f in File.ReadAllLines(boardsFile).Select(l => l.Split('\t')))
                    SteamUserStats.AddEntry(SteamUserStats.FindOrCreateLeaderboard(f[0]), SteamFriends.IdOf(f[1]), int.Parse(f[2]));
            string friends = Environment.GetEnvironmentVariable("STEAM_FRIENDS");
            if (!string.IsNullOrEmpty(friends))
            {
                SteamFriends.friends.Clear();
                foreach (string name in friends.Split(',')) SteamFriends.AddFriend(name.Trim());
            }
            return true;
        }

        public static void RunCallbacks()
        {
            foreach (var d in pending.ToList())
            {
                if (offline) d.failed = true;
                else d.entries = d.fetch();
                d.done = true;
            }
            pending.Clear();
        }
    }

    public static class SteamUser
    {
        internal static CSteamID id;
        public static CSteamID GetSteamID() => id;
    }

    public static class SteamFriends
    {
        static readonly List<string> names = new List<string> { "" };
        internal static readonly HashSet<ulong> friends = new HashSet<ulong>();

        public static CSteamID IdOf(string name)
        {
            int i = names.IndexOf(name);
            if (i < 0) { names.Add(name); i = names.Count - 1; }
            return new CSteamID((ulong)i);
        }
        public static string GetFriendPersonaName(CSteamID id) => id.m_SteamID < (ulong)names.Count ? names[(int)id.m_SteamID] : "[unknown]";
        public static void AddFriend(string name) => friends.Add(IdOf(name).m_SteamID);
    }

    public static class SteamUserStats
    {
        static readonly Dictionary<string, Dictionary<ulong, int>> boards = new Dictionary<string, Dictionary<ulong, int>>();
        static readonly List<string> boardNames = new List<string>();

        public static SteamLeaderboard_t FindOrCreateLeaderboard(string name)
        {
            if (!boards.ContainsKey(name)) { boards[name] = new Dictionary<ulong, int>(); boardNames.Add(name); }
            return new SteamLeaderboard_t { m_SteamLeaderboard = (ulong)boardNames.IndexOf(name) };
        }

        static Dictionary<ulong, int> Board(SteamLeaderboard_t b) => boards[boardNames[(int)b.m_SteamLeaderboard]];

        static List<LeaderboardEntry_t> Ranked(SteamLeaderboard_t b) =>
            Board(b).OrderBy(e => e.Value).ThenBy(e => e.Key)
                .Select((e, i) => new LeaderboardEntry_t { m_steamIDUser = new CSteamID(e.Key), m_nGlobalRank = i + 1, m_nScore = e.Value }).ToList();

        // Rows start..end (1-based) of the global board, or of the user and friends only.
        public static LeaderboardDownload DownloadLeaderboardEntries(SteamLeaderboard_t b, ELeaderboardDataRequest request, int start, int end) =>
            Queue(() => Ranked(b).Where(e => request != ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends
                    || SteamFriends.friends.Contains(e.m_steamIDUser.m_SteamID) || e.m_steamIDUser.m_SteamID == SteamUser.id.m_SteamID)
                .Skip(Math.Max(start, 1) - 1).Take(end - Math.Max(start, 1) + 1).ToArray());

        public static LeaderboardDownload DownloadLeaderboardEntriesForUsers(SteamLeaderboard_t b, CSteamID[] users) =>
            Queue(() => Ranked(b).Where(e => users.Any(u => u.m_SteamID == e.m_steamIDUser.m_SteamID)).ToArray());

        static LeaderboardDownload Queue(Func<LeaderboardEntry_t[]> fetch)
        {
            var d = new LeaderboardDownload { fetch = fetch };
            SteamAPI.pending.Add(d);
            return d;
        }

        public static int GetLeaderboardEntryCount(SteamLeaderboard_t b) => Board(b).Count;

        // Keeps the user's best (lowest) score, and writes the boards back to their file.
        public static void UploadLeaderboardScore(SteamLeaderboard_t b, int score)
        {
            AddEntry(b, SteamUser.id, score);
            if (string.IsNullOrEmpty(SteamAPI.boardsFile)) return;
            File.WriteAllLines(SteamAPI.boardsFile, boards.SelectMany(board => board.Value.Select(e =>
                board.Key + "\t" + SteamFriends.GetFriendPersonaName(new CSteamID(e.Key)) + "\t" + e.Value)));
        }

        public static void AddEntry(SteamLeaderboard_t b, CSteamID user, int score)
        {
            var board = Board(b);
            if (!board.TryGetValue(user.m_SteamID, out int old) || score < old) board[user.m_SteamID] = score;
        }
    }
}
