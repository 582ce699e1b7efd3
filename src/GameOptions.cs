/// <summary>
/// The mission being played; a plain object, so it outlives scene loads.
/// </summary>
public class GameOptions
{
    public static GameOptions Instance { get; } = new GameOptions();

    private Biome biome;
    /// <summary>
    /// -1 is the endless mode.
    /// </summary>
    private int missionNumber;
    private bool infinitiveMission;

    public Biome GetBiome() { return biome; }
    public void SetBiome(Biome biome) { this.biome = biome; }
    public int GetMissionNumber() { return missionNumber; }
    public void SetMissionNumber(int missionNumber) { this.missionNumber = missionNumber; }
    public bool IsInfinitiveMission() { return infinitiveMission; }
    public void SetInfinitiveMission(bool infinitiveMission) { this.infinitiveMission = infinitiveMission; }
}
