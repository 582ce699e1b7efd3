using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen image that fades to a colour and back to clear.
/// </summary>
public class ScreenFaderSE : MonoBehaviour
{
    public bool screenClear = true;

    private Image image;
    private Coroutine fading;

    private void Awake()
    {
        image = GetComponent<Image>();
    }

    /// <summary>
    /// From a clear screen fades to color; otherwise fades back to clear. unscaled runs on real
    /// time, so it also works while the game is paused.
    /// </summary>
    public void Fader(float seconds, Color color, bool unscaled)
    {
        if (fading != null)
        {
            StopCoroutine(fading);
        }
        if (!screenClear)
        {
            color.a = 0;
        }
        screenClear = !screenClear;
        fading = StartCoroutine(Fade(seconds, color, unscaled));
    }

    private IEnumerator Fade(float seconds, Color color, bool unscaled)
    {
        Color startColor = image.color;
        float pastTime = 0;
        while (pastTime < seconds)
        {
            yield return null;
            pastTime += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            image.color = Color.Lerp(startColor, color, pastTime / seconds);
        }
        fading = null;
    }
}
