using UnityEngine;

public class AudioContainer : MonoBehaviour
{
    /// <summary>
    /// One source per SoundType, in its order.
    /// </summary>
    public AudioSource[] audioSources;

    public static AudioContainer Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
        // The volume chosen in the sound settings is stored so that it outlives the scene.
        AudioListener.volume = PlayerPrefs.GetInt("Volume", 1);
    }

    public static void PlaySound(SoundType soundType)
    {
        Instance.audioSources[(int)soundType].Play();
    }

    public void PauseAll()
    {
        foreach (AudioSource source in audioSources)
        {
            source.Pause();
        }
    }

    public void ResumeAll()
    {
        foreach (AudioSource source in audioSources)
        {
            source.UnPause();
        }
    }
}
