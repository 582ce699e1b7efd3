/*
 * Styles and enables one mission-select button for a biome and mission index. Setup hides buttons
 * past the biome's mission count and restyles the text, colors and foliage when the biome changes.
 * It also sets the number label, shows earned stars, and locks the button until the previous
 * mission has progress. Clicking the button loads the mission through GamePrefsManager, and the
 * color tables are indexed by biome number.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MissionButton : MonoBehaviour
{

    public Image fill;
    public Image outline;
    public Image decor;
    public Image[] starts;
    public Sprite[] starSprite;

    public GameObject []foliage;
    
    public TextMeshProUGUI textPro;

    private Button button;

    /// <summary>
    /// An index of -1 can't match a valid index, so the first Setup never returns early; biome
    /// styling is applied only when the biome differs from Extreme.
    /// </summary>
    private Biome biome = Biome.Extreme;
    private int index = -1;

    public int GetIndex() { return index; }

    public static Color[] textColor = { new Color(0.63529414f, 0.7647059f, 0.27058825f),//162, 195, 69
                                        new Color(0.6745098f, 0.827451f, 0.9764706f),
                                        new Color(0.99607843f, 0.6862745f, 0.29411766f) };

    public static Color[] outlineColor = { new Color(0.26666668f, 0.32941177f, 0.0627451f),//68, 84, 16
                                            new Color(0.23137255f, 0.28627452f, 0.3882353f), //59 73 99
                                            new Color(0.42352942f, 0.16078432f, 0.0f)
    }; //108 41 0

    private static Color[] disabledStarColor = { new Color(0.26666668f, 0.32941177f, 0.0627451f),//68, 84, 16
                                            new Color(0.23137255f, 0.28627452f, 0.3882353f), //59 73 99
                                            new Color(0.42352942f, 0.16078432f, 0.0f)
    }; //108 41 0


    void Awake()
    {
        button = GetComponent<Button>();
    }

    /// <summary>
    /// index is starting from 0
    /// </summary>
    public void Setup(int index, Biome biome)
    {
        // For example, a biome with 5 missions hides the buttons for indices 5 and up.
        if (ManagerScript.MissionCount(biome) <= index)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);

        // An unchanged index and biome means the button is already configured.
        if (this.index == index && this.biome == biome)
            return;

        if (this.biome != biome)
        {
            SetBiome(biome);
        }
        SetIndex(index);
        SetStars(GamePrefsManager.GetPlayerProgress((int)biome, index), (int)biome);


        // The first mission is always open; mission n opens once mission n-1 has nonzero progress.
        bool interactable = (index == 0 || GamePrefsManager.GetPlayerProgress((int)biome, index - 1) != 0);
        button.interactable = interactable;
    }

    private void SetIndex(int index)
    {
        this.index = index;
        // Biome 0 shows the index as it is, while other biomes show index + 1; for example, biome
        // 2, index 0 shows 1.
        textPro.text = ( index +  ((int)biome == 0 ? 0 : 1) ).ToString();
    }

    private void SetBiome(Biome biome)
    {
        this.biome = biome;
        SetupText((int)biome);
        SetupColors((int)biome);
        SetupFoliage((int)biome);
    }

    void SetupText(int index)
    {
        // A biome beyond the table keeps the current text colors.
        if (textColor.Length > index)
        {
            textPro.color = textColor[index];
            textPro.outlineColor = outlineColor[index];
        }
    }

    void SetupColors(int index)
    {
        if (SortingScript.colors.Length > index)
        {
            Color[] colors = SortingScript.colors[index];
            decor.color = colors[0];
            fill.color = colors[1];
            outline.color = colors[2];
        }
    }

    void SetupFoliage(int index)
    {
        if (foliage == null || foliage.Length == 0)
            return;

        for (int i = 0; i < foliage.Length; ++i)
        {
            foliage[i].SetActive(false);
        }
        foliage[index].SetActive(true);
    }

    void SetStars(int number, int biome)
    {
        // Only biomes 0 to 2 get stars.
        if (biome > 2)
            return;

        for (int i = 0; i < starts.Length; ++i)
        {
            // Star i lights when number > i. With 2, stars 0 and 1 use sprite 0 in white, and the
            // rest use sprite 1 tinted with the biome's first color.
            bool enabled = number > i;
            starts[i].sprite = starSprite[enabled ? 0 : 1];
            starts[i].color = enabled ? Color.white : SortingScript.colors[biome][0];
        }
    }

    public void OnButtonClick()
    {
        AudioContainer.PlaySound(SoundType.ButtonSound);
        GamePrefsManager.Instance.LoadMission((int)biome, index);
    }
}
