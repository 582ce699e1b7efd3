using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Base of the level-select buttons that wear a biome's look.
/// </summary>
public abstract class BiomeButton : MonoBehaviour
{
    public Image lockImage;
    public TextMeshProUGUI textPro;

    protected Button button;

    protected void Awake()
    {
        button = GetComponent<Button>();
    }

    public abstract void Turn(bool on);
    public abstract void SetPercent(float percent);
    public abstract void SetProgress(string progressString);
}
