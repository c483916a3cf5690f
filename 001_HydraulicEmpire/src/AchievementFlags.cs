namespace Hydraulic_Empire
{
    /// <summary>
    /// What happened in the level being played, for the achievements Save checks when it ends.
    /// Level.LoadLevel resets it.
    /// </summary>
    public class AchievementFlags
    {
        public bool noTowersBuilt;
        public bool sniper;
        public int heroKills;
        public int waypointsReached;

        public AchievementFlags()
        {
            Reset();
        }

        public void Reset()
        {
            noTowersBuilt = true;
            sniper = false;
            heroKills = 0;
            waypointsReached = 0;
        }
    }
}
