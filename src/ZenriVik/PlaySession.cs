namespace ZenriVik
{
    /// <summary>
    /// What has been played since the game started: the level being played and how many were started.
    /// </summary>
    public class PlaySession
    {
        public LevelSession Level { get; private set; }

        public int LevelCount { get; private set; }

        public void NewLevel(LTVenue venue, LTGameMode mode)
        {
            if (Level != null && Level.IsRunning)
            {
                Level.End();
            }

            Level = new LevelSession(venue, mode);
            LevelCount++;
            Level.Begin();
        }
    }
}
