using UnityEngine;
using Steamworks;

/// <summary>
/// The course boards, in the order of their names.
/// </summary>
public enum Leaderboard
{
    PinhoePark,
    k_ELeaderboardNames_Length
}

/// <summary>
/// Steam for the game: started when the scene that holds it wakes, its callbacks run each frame;
/// Leaderboards downloads and uploads the course scores.
/// </summary>
[System.Serializable]
public class SteamManager : MonoBehaviour
{
    private static bool initialized;
    private static LeaderboardDownload download;
    private static LeaderboardDownload[] userDownloads;
    private static string requested;

    public static bool Initialized
    {
        get { return initialized; }
    }

    public virtual void Awake()
    {
        initialized = SteamAPI.Init();
        download = null;
    }

    public virtual void Update()
    {
        if (initialized) SteamAPI.RunCallbacks();
    }

    public virtual void OnDestroy()
    {
        initialized = false;
    }

    public static class Leaderboards
    {
        public static readonly string[] k_LeaderboardNames = { "Pinhoe Park" };

        private static SteamLeaderboard_t Board(Leaderboard board)
        {
            return SteamUserStats.FindOrCreateLeaderboard(k_LeaderboardNames[(int) board]);
        }

        /// <summary>
        /// Busy while the download of these rows runs; then ten rows from the offset and the user's
        /// own entry for each board (rank 0 where the user has none).
        /// </summary>
        public static EResult GetLeaderboard(Leaderboard board, ELeaderboardDataRequest request, int offset,
            ref LeaderboardEntry_t[] entries, ref LeaderboardEntry_t[] userEntries)
        {
            if (!Initialized) return EResult.k_EResultFail;
            string key = board + "/" + request + "/" + offset;
            if (download == null || key != requested)
            {
                requested = key;
                download = SteamUserStats.DownloadLeaderboardEntries(Board(board), request, offset + 1, offset + 10);
                userDownloads = new LeaderboardDownload[(int) Leaderboard.k_ELeaderboardNames_Length];
                for (int i = 0; i < userDownloads.Length; i++)
                    userDownloads[i] = SteamUserStats.DownloadLeaderboardEntriesForUsers(Board((Leaderboard) i), new CSteamID[] { SteamUser.GetSteamID() });
                return EResult.k_EResultBusy;
            }
            bool failed = download.failed;
            foreach (LeaderboardDownload d in userDownloads)
            {
                if (!d.done) return EResult.k_EResultBusy;
                failed |= d.failed;
            }
            if (!download.done) return EResult.k_EResultBusy;
            if (failed) return EResult.k_EResultIOFailure;
            entries = download.entries;
            userEntries = new LeaderboardEntry_t[userDownloads.Length];
            for (int i = 0; i < userDownloads.Length; i++)
                if (userDownloads[i].entries.Length > 0) userEntries[i] = userDownloads[i].entries[0];
            return EResult.k_EResultOK;
        }

        public static int GetLeaderboardEntryCount(Leaderboard board)
        {
            return Initialized ? SteamUserStats.GetLeaderboardEntryCount(Board(board)) : 0;
        }

        public static void UpdateLeaderboard(Leaderboard board, int score)
        {
            if (!Initialized) return;
            SteamUserStats.UploadLeaderboardScore(Board(board), score);
            download = null;
        }
    }
}
