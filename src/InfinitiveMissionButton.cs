/*
 * Drives the infinite-mode button. On wake it shows any saved best score and picks a random color
 * scheme index. That index styles the button, its foliage and its lock, is passed on when the
 * mission loads, and colors the percent text. The class extends BiomeButton, whose Awake runs
 * first and which supplies the button, text and lock fields used here.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class InfinitiveMissionButton : BiomeButton
{
	public Image fill;
	public Image outline;
	public Image decor;
	public Image playArrow_0;
	public Image playArrow_1;
	public Image cupImage;
	public GameObject[] folige;
	public const string HIGHT_SCORE_KEY = "infinitive_score";
	private int biomeIndex; 

	protected new void Awake()
	{
		base.Awake();
		// A value of -1 means no score is saved; only positive scores replace the label, so a best
		// of 0 keeps the authored text.
		int highScore = PlayerPrefs.GetInt(HIGHT_SCORE_KEY, -1);
		if (highScore > 0)
			GetComponentInChildren<TextMeshProUGUI>().text = highScore.ToString();
		RandomAppearance();
	}

	void RandomAppearance()
	{
		int index = Random.Range(0, SortingScript.colors.Length);
		biomeIndex = index;
		SetupColors(index);
		SetupFoliage(index);
		SetupLockColor(index);
	}

	void SetupLockColor(int index)
	{
		// Index 0 keeps the lock's authored color.
		if(index != 0)
		{
			lockImage.color = index == 1 ? new Color(129f/255, 167f/255, 205f/255) : new Color(254f/255, 145f/255, 41f/255);
		}
	}

	void SetupColors(int index)
	{
		Color[] colors = SortingScript.colors[index];
		decor.color = colors[0]; 
		fill.color = colors[1]; 
		outline.color = colors[2];
	}

	void SetupFoliage(int index)
	{
		for(int i = 0; i < folige.Length; ++i)
		{
			folige[i].SetActive(false);
		}
		folige[index].SetActive(true);
	}

	public void OnButtonClick()
	{
		GamePrefsManager.Instance.LoadInfinitiveMission(biomeIndex);
	}

	public override void Turn(bool on)
	{
		button.enabled = on;
		if (!on)
		{
			textPro.text = string.Empty;
			lockImage.gameObject.SetActive(true);
			cupImage.gameObject.SetActive(false);
            playArrow_0.gameObject.SetActive(false);
			playArrow_1.gameObject.SetActive(false);
		}
	}

	public override void SetPercent(float percent)
	{
		// The (int) cast truncates, so 0.456 becomes "45%".
		textPro.text = ((int)(percent * 100)).ToString() + "%";
		textPro.color = MissionButton.textColor[biomeIndex];
		textPro.outlineColor = MissionButton.outlineColor[biomeIndex];
		RectTransform rt = textPro.transform as RectTransform;
		// Each call shifts the text a further 22 units left, since the offsets are relative.
		rt.offsetMax = new Vector2(rt.offsetMax.x - 22, rt.offsetMax.y);
		rt.offsetMin = new Vector2(rt.offsetMin.x - 22, rt.offsetMin.y);

		rt = lockImage.transform as RectTransform;
		float h = 100f;
		float padding = 21f;
		// Gives the lock a 100 by 100 box raised 21 units: offsetMin (-50, -29) and offsetMax (50,
		// 71).
		rt.offsetMax = new Vector2(h/2, h/2 + padding);
		rt.offsetMin = new Vector2(-h/2, -h/2 + padding);
	}

	public override void SetProgress(string progressString)
	{
	}
}
