/*
 * Awake publishes the object as Instance; MissionManager's score count reads its presentScore.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    /// <summary>
    /// The run's score.
    /// </summary>
    public int presentScore;

    public static ScoreManager Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }
}
