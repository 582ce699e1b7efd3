using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The player's stored progress and coins, and the loading of missions.
/// </summary>
public class GamePrefsManager
{
    public static GamePrefsManager Instance { get; } = new GamePrefsManager();

    private const string COINS_KEY = "coins";

    /// <summary>
    /// The stars stored for a mission, 0 when it was never played.
    /// </summary>
    public static int GetPlayerProgress(int biome, int index)
    {
        return PlayerPrefs.GetInt("progress_" + biome + "_" + index, 0);
    }

    public void LoadMission(int biome, int index)
    {
        GameOptions.Instance.SetBiome((Biome)biome);
        GameOptions.Instance.SetMissionNumber(index);
        GameOptions.Instance.SetInfinitiveMission(false);
        // Biome 0, mission 0 is the tutorial, which has its own scene.
        SceneManager.LoadScene(biome == 0 && index == 0 ? "Tutorial" : "TwistedWay");
    }

    public void LoadInfinitiveMission(int biome)
    {
        GameOptions.Instance.SetBiome((Biome)biome);
        GameOptions.Instance.SetMissionNumber(-1);
        GameOptions.Instance.SetInfinitiveMission(true);
        SceneManager.LoadScene("TwistedWay");
    }

    /// <summary>
    /// Adds a run's score to the stored coins; the high score is MissionManager's to write.
    /// </summary>
    public void AddScore(int score)
    {
        PlayerPrefs.SetInt(COINS_KEY, PlayerPrefs.GetInt(COINS_KEY, 0) + score);
    }
}
