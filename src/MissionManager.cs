using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MissionManager : MonoBehaviour
{
    /// <summary>
    /// Whether the finished mission was won.
    /// </summary>
    public static bool victoryMission;

    /// <summary>
    /// The end screen's "Score" label.
    /// </summary>
    public Text scoreText;

    private const float countTime = 1f;

    public static MissionManager Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Counts the run's score out on the score label, frame by frame from 0. An endless run
    /// (missionCompleted false) then stores it as the high score when it beats the stored best.
    /// </summary>
    public IEnumerator CountMonetsExecutor(bool missionCompleted)
    {
        int score = ScoreManager.Instance.presentScore;
        float startTime = Time.time;
        float t = 0;
        while (t < 1)
        {
            t = (Time.time - startTime) / countTime;
            scoreText.text = ((int)(score * (t < 1 ? t : 1))).ToString();
            yield return null;
        }

        if (!missionCompleted && score > PlayerPrefs.GetInt(InfinitiveMissionButton.HIGHT_SCORE_KEY, 0))
        {
            PlayerPrefs.SetInt(InfinitiveMissionButton.HIGHT_SCORE_KEY, score);
        }
    }
}
