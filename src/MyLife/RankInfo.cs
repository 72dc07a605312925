namespace MyLife
{
    /// <summary>
    /// Leaderboard replies from the rank server: parallel arrays, one entry per row, numbers as
    /// strings.
    /// </summary>
    public class SCWorthRankInfo
    {
        public string[] Name;
        public string[] Worth;
        public string[] ID;
    }

    public class SCAgeRankInfo
    {
        public string[] Name;
        public string[] DeadAge;
        public string[] ID;
    }

    public class SCSweetersRankInfo
    {
        public string[] Name;
        public string[] Sweeters;
        public string[] ID;
    }

    public class SCHookRankInfo
    {
        public string[] Name;
        public string[] HookTime;
        public string[] ID;
    }

    /// <summary>
    /// One uploaded memorial; HistoryRecord holds the history lines joined with '?'.
    /// </summary>
    public class AllInfo
    {
        public string DeadImageId;
        public string Name;
        public string ID;
        public string DeadAge;
        public string DeadTime;
        public string Worth;
        public string Cancer;
        public string Education;
        public string Residence;
        public string Lovers;
        public string Childrens;
        public string GrandChildrens;
        public string Prisons;
        public string HappinessAmount;
        public string KarmaAmount;
        public string Family;
        public string Evaliate;
        public string Sweeters;
        public string HookTime;
        public string SaveName;
        public string HistoryRecord;
    }
}
