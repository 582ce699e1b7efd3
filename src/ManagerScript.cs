public class ManagerScript
{
    /// <summary>
    /// Missions in each biome; biome 0 counts its tutorial as mission 0.
    /// </summary>
    private static readonly int[] missionCounts = { 11, 10, 10, 6 };

    public static int MissionCount(Biome biome)
    {
        return missionCounts[(int)biome];
    }

    /// <summary>
    /// True when mission n is past the biome's last one.
    /// </summary>
    public static bool IsLast(Biome biome, int n)
    {
        return n >= MissionCount(biome);
    }
}
