/*
 * Drives the in-level interface: it animates the mission title on entry, slides the pause menu in
 * and out while stopping and restarting game time, and lays out the end-of-mission panel for
 * victory, defeat or an infinite-mode score. Other scripts reach it through the static Instance
 * set in Awake and call EndMissionGUI or PlayerDead when a run ends. They may also subscribe to
 * onFinishScreen, which fires before either end screen is built. The three pause-menu slides are
 * kept as coroutine handles, so a new pause or resume can stop the old slides first. End-panel
 * children are found by their GameObject names, so a child whose name doesn't match gets no setup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using UnityEngine.UI.Extensions;

public class InGameUIManagerScript : MonoBehaviour
{
    public GameObject restart;
    public GameObject backToMenu;
    public GameObject pause;
    public GameObject play;
    public GameObject soundSettings;
    public GameObject image;
    public GameObject score;
    [Header("End Mission Buttons")]
    public GameObject EndMissionUI;
    public GameObject title;
    /// <summary>
    /// Index 0 is shown while sound is on and index 1 while AudioListener.volume is zero, both in
    /// Start and in SoundSettingsButton.
    /// </summary>
    public Sprite[] soundSpriteState;
    /// <summary>
    /// titlesColors and outlineColors are indexed by the biome number in Start, with biomes 3 and
    /// above using entry 0, so three entries are needed to cover biomes 0 to 2.
    /// </summary>
    public Color[] titlesColors;
    public Color[] outlineColors;
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static InGameUIManagerScript Instance { get; private set; }
    /// <summary>
    /// Raised at the start of EndMissionGUI and WaitExplosion, before the end panel is shown; the
    /// null checks make subscribing optional.
    /// </summary>
    public event Action onFinishScreen;
    [HideInInspector]
    public Vector3 position;

    /// <summary>
    /// Static, so it keeps its value across scene loads; Awake resets it to false for each new
    /// level and PlayerDead sets it.
    /// </summary>
    public static bool playerDead;

    /// <summary>
    /// Slots 0 to 2 hold the button, sound and score slides started by PressButtonPause or
    /// PressButtonPlay, so ResetCoroutines can stop them before new ones start.
    /// </summary>
    public Coroutine[] coroutines = new Coroutine[3];
    private ScreenFaderSE screenFaderSE;
    private GameObject newPlayer;

    private void Awake()
    {
        playerDead = false;
        Instance = this;
    }
    private void Start()
    {
        play.SetActive(false);
        restart.SetActive(false);
        backToMenu.SetActive(false);
        soundSettings.SetActive(false);
        score.SetActive(false);
        image.SetActive(true);

        // Requires a scene object named Screen Fader carrying ScreenFaderSE; the fader is used for
        // pause, resume and death dimming.
        screenFaderSE = GameObject.Find("Screen Fader").GetComponent<ScreenFaderSE>();

        Text titleText = title.GetComponent<Text>();
        NicerOutline titleOutline = title.GetComponent<NicerOutline>();
        int currentBiome = (int)GameOptions.Instance.GetBiome();

        Image soundImage = soundSettings.GetComponent<Image>();
        // Makes the sound icon match the volume already in effect when the level starts.
        if (AudioListener.volume == 0)
        {
            soundImage.sprite = soundSpriteState[1];
        }
        else
        {
            soundImage.sprite = soundSpriteState[0];
        }

        // Biome values 3 and above have no color of their own and fall back to entry 0; for
        // example, biome 4 uses titlesColors[0].
        if (currentBiome >= 3)
        {
            titleText.color = titlesColors[0];
            titleOutline.effectColor = outlineColors[0];
        }
        else
        {
            titleText.color = titlesColors[currentBiome];
            titleOutline.effectColor = outlineColors[currentBiome];
        }

        // Starts the title animation after 0.1 s and grows the title over 0.5 s.
        StartCoroutine(ShowTitle(0.1f, 0.5f, titleText, titleOutline));
    }
    /// <summary>
    /// Plays the level sound, makes the title and outline fully opaque, picks the caption, then
    /// grows the font from 1 to 144 points.
    /// </summary>
    private IEnumerator ShowTitle(float timeDelay, float animationTime, Text titleText, NicerOutline titleOutline)
    {
        yield return new WaitForSeconds(timeDelay);
        AudioContainer.PlaySound(SoundType.LevelSound);

        int currentBiome = (int)GameOptions.Instance.GetBiome();
        // Biome 0 numbers from zero, and its mission 0 is captioned TUTORIAL below; other biomes
        // add one. So biome 1, mission 0 shows LEVEL 1, and biome 0, mission 3 shows LEVEL 3.
        int levelNum = currentBiome == 0 ? GameOptions.Instance.GetMissionNumber() : GameOptions.Instance.GetMissionNumber() + 1;

        Color textColor = titleText.color;
        textColor.a = 1f;
        titleText.color = textColor;

        Color originOutlineColor = titleOutline.effectColor;
        originOutlineColor.a = 1f;
        titleOutline.effectColor = originOutlineColor;

        int fontSize = 144;
        float startTime = Time.time;

        GameOptions gameOptionsScript = GameOptions.Instance;
        // Mission number -1 marks infinite mode and takes priority over the biome checks.
        if (gameOptionsScript.GetMissionNumber() == -1)
        {
            titleText.text = "INFINITIVE";
        }
        else if (currentBiome == 0)
        {
            if (gameOptionsScript.GetMissionNumber() == 0)
            {
                titleText.text = "TUTORIAL";
            }
            else
            {
                titleText.text = "LEVEL " + levelNum;
            }
        }
        else
        {
            titleText.text = "LEVEL " + levelNum;
        }

        while (true)
        {
            // Time.time is scaled, so the growth halts while the game is paused.
            float t = ((Time.time - startTime) / animationTime);
            // SmoothStep clamps t to 0..1; for example, at t = 0.25 it gives 0.15625, so the size
            // is (int)(144 × 0.15625) = 22.
            titleText.fontSize = (int)(fontSize * Mathf.SmoothStep(0, 1, t));
            // At t = 0 the product is 0, so the size is raised to the minimum of 1.
            titleText.fontSize = titleText.fontSize < 1 ? 1 : titleText.fontSize;
            // The loop exits on the first frame past the duration, after the full size of 144 has
            // already been set.
            if (t > 1)
            {
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Counts timeDelay down frame by frame, then fades the text and outline alpha from 1 to 0 with
    /// SmoothStep over timeDisappering seconds; only alpha changes, since the starting colors are
    /// reused.
    /// </summary>
    IEnumerator DecreaseAlpha(float timeDelay, float timeDisappering, Text titleText, Outline titleOutline)
    {
        Color textColor = titleText.color;
        Color outlineColor = titleOutline.effectColor;

        float remainingTime = timeDisappering;
        while (true)
        {
            timeDelay -= Time.deltaTime;
            if (timeDelay <= 0)
            {
                remainingTime -= Time.deltaTime;
                float t = remainingTime / timeDisappering;

                float k = Mathf.SmoothStep(0, 1, t);
                textColor.a = k;
                titleText.color = textColor;

                outlineColor.a = k;
                titleOutline.effectColor = outlineColor;

                // Ends when the fade finishes or when the time scale is at or below 0.1, leaving
                // alpha at its last value; at a scale of 0, deltaTime is 0 and the fade would
                // otherwise never advance.
                if (t < 0 || Time.timeScale <= 0.1f)
                {
                    break;
                }
            }

            yield return null;
        }
    }
    /// <summary>
    /// Shows the end panel for a finished mission; MissionManager.victoryMission chooses between
    /// VICTORY and DEFEAT and decides whether NextMission can be pressed.
    /// </summary>
    public void EndMissionGUI()
    {
        if (onFinishScreen != null)
        {
            onFinishScreen();
        }

        // Disabling the pause button keeps the game from being paused behind the panel; Update
        // likewise ignores Escape while the panel is active.
        pause.GetComponent<Button>().interactable = false;
        EndMissionUI.SetActive(true);
        foreach (Transform t in EndMissionUI.transform)
        {
            if (t.name == "NextMission" && !MissionManager.victoryMission)
            {
                t.GetComponent<Button>().interactable = false;
            }
            if (t.name == "FinalMissionText")
            {
                if (!MissionManager.victoryMission)
                {
                    t.GetComponent<TextMeshProUGUI>().text = "DEFEAT";
                }
                else
                {
                    t.GetComponent<TextMeshProUGUI>().text = "VICTORY";
                }
            }
        }
    }
    /// <summary>
    /// Marks the player dead and builds the death screen after a delay.
    /// </summary>
    public void PlayerDead()
    {
        playerDead = true;
        StartCoroutine(WaitExplosion());
    }
    /// <summary>
    /// Fires onFinishScreen at once and waits 0.75 s of scaled time. It then lays out the end
    /// panel, either as an infinite-mode score screen or as a defeat screen. Finally it shows the
    /// panel and stops drawing input and camera tracking.
    /// </summary>
    private IEnumerator WaitExplosion()
    {
        if (onFinishScreen != null)
        {
            onFinishScreen();
        }

        yield return new WaitForSeconds(0.75f);

        if (GameOptions.Instance.IsInfinitiveMission())
        {
            GamePrefsManager.Instance.AddScore(ScoreManager.Instance.presentScore);

            // Compares this run's score with the stored best, read with a default of 0, to choose
            // the caption and the layout below.
            bool isNewHighscore = ScoreManager.Instance.presentScore > PlayerPrefs.GetInt(InfinitiveMissionButton.HIGHT_SCORE_KEY, 0);
            // Children are matched by name. Each offset change moves both corners by the same
            // amount, which shifts the rect without resizing it. The shifts are relative to the
            // current layout, so they expect the panel as it is authored in the scene.
            foreach (RectTransform t in EndMissionUI.transform)
            {
                if (t.name == "NextMission")
                {
                    t.gameObject.SetActive(false);
                }
                else if (t.name == "FinalMissionText")
                {
                    TextMeshProUGUI label = t.GetComponent<TextMeshProUGUI>();
                    label.text = (isNewHighscore) ? "NEW\nHIGHSCORE" : "SCORE";
                    // The two-line caption gets tighter line spacing.
                    if (isNewHighscore)
                        label.lineSpacing = 0.65f;
                    t.offsetMax = new Vector2(t.offsetMax.x, t.offsetMax.y - 51);
                    t.offsetMin = new Vector2(t.offsetMin.x, t.offsetMin.y - 51);
                }
                else if (t.name == "FinalScore")
                {
                    t.gameObject.SetActive(true);
                    t.GetComponent<Text>().text = PlayerPrefs.GetInt(InfinitiveMissionButton.HIGHT_SCORE_KEY, 0).ToString();
                    // The score moves up 153 units under the two-line caption and 167 under the
                    // one-line caption.
                    float offset = (isNewHighscore) ? 153 : 167;
                    t.offsetMax = new Vector2(t.offsetMax.x, t.offsetMax.y + offset);
                    t.offsetMin = new Vector2(t.offsetMin.x, t.offsetMin.y + offset);
                }
                else if (t.name == "Retry")
                {
                    t.sizeDelta = new Vector2(240, 240);
                    // Centers Retry horizontally and places it at 1/3.5 (about 29%) of the screen
                    // height from the bottom, converted to world space by the main camera.
                    t.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, 0, 0)).x, Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height / 3.5f, 0)).y);
                }
                else if (t.name == "Score")
                {
                    t.offsetMax = new Vector2(t.offsetMax.x, t.offsetMax.y + 124);
                    t.offsetMin = new Vector2(t.offsetMin.x, t.offsetMin.y + 124);
                }
                else if (t.name == "BuyPlanes" || t.name == "Score-2")
                {
                    t.gameObject.SetActive(false);
                }
            }

            // Hands off to MissionManager's counting coroutine; because it is started on this
            // component, it stops if this object is destroyed.
            StartCoroutine(MissionManager.Instance.CountMonetsExecutor(false));
        }
        else
        {
            // Defeat layout: NextMission is hidden, the caption is raised 24 units and set to
            // DEFEAT, and the buttons are lowered 51 units.
            foreach (RectTransform t in EndMissionUI.transform)
            {
                if (t.name == "NextMission")
                {
                    t.gameObject.SetActive(false);
                }
                else if (t.name == "FinalMissionText")
                {
                    t.offsetMax = new Vector2(t.offsetMax.x, t.offsetMax.y + 24);
                    t.offsetMin = new Vector2(t.offsetMin.x, t.offsetMin.y + 24);
                    t.GetComponent<TextMeshProUGUI>().text = "DEFEAT";
                }
                else if (t.name == "Retry")
                {
                    t.sizeDelta = new Vector2(240, 240);
                    t.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, 0, 0)).x, Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height / 3.5f, 0)).y);
                }
                // This is a separate if rather than an else-if, so Retry is both resized and
                // lowered.
                if (t.name == "NextMission" || t.name == "Menu" || t.name == "Retry")
                {
                    t.offsetMax = new Vector2(t.offsetMax.x, t.offsetMax.y - 51);
                    t.offsetMin = new Vector2(t.offsetMin.x, t.offsetMin.y - 51);
                }
            }
        }

        pause.GetComponent<Button>().interactable = false;
        EndMissionUI.SetActive(true);
        // Drawing is switched off and told the player died, so no more lines can be drawn under
        // the panel.
        Camera.main.GetComponent<DrawLineMouseSE>().enabled = false;
        Camera.main.GetComponent<DrawLineMouseSE>().PlayerDead();

        // Dims the screen to 40% black only when the fader is currently clear, so an already
        // dimmed screen isn't faded again.
        if (screenFaderSE.screenClear)
        {
            screenFaderSE.Fader(0.3f, new Color(0, 0, 0, 0.4f), false);
        }

        Camera.main.GetComponent<TrackingCamera>().enabled = false;
    }
    
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !EndMissionUI.activeSelf)
        {
            TogglePause();
        }
    }

    /// <summary>
    /// The pause button is visible only while the game runs, so its state tells which way to
    /// toggle.
    /// </summary>
    private void TogglePause()
    {
        if (pause.activeSelf)
        {
            PressButtonPause();
        }
        else
        {
            PressButtonPlay();
        }
    }

    /// <summary>
    /// Moves the transform only along x, keeping its y and z.
    /// </summary>
    private void SetXPosition(float x, Transform transform)
    {
        transform.position = new Vector3(x, transform.position.y, transform.position.z);
    }

    /// <summary>
    /// Stops audio and time, lays the pause buttons out across the screen width, slides them into
    /// view and dims the screen.
    /// </summary>
    public void PressButtonPause()
    {
        AudioContainer.PlaySound(SoundType.ButtonSound);
        AudioContainer.Instance.PauseAll();

        Camera.main.GetComponent<DrawLineMouseSE>().StopSmoothDecelerationTimeCoroutine();

        // At a time scale of 0 scaled timers stop, but Move still runs, because it advances once
        // per frame rather than by time.
        Time.timeScale = 0f;

        // X targets as screen fractions: play at 1/2, restart at 1/1.4 (about 71%), menu at 1/3.5
        // (about 29%) and sound at 1/15 (about 7%).
        SetXPosition(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, 0, 0)).x, play.transform);
        SetXPosition(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 1.4f, 0, 0)).x, restart.transform);
        SetXPosition(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 3.5f, 0, 0)).x, backToMenu.transform);
        SetXPosition(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 15f, 0, 0)).x, soundSettings.transform);

        // Stops any resume slide still running, so two coroutines don't drive the same transforms.
        ResetCoroutines();
        
        // The buttons move from their current y to world y 0, the sound button to 4 and the score
        // to -4.
        coroutines[0] = StartCoroutine(Move(play.transform.position.y, 0f, false, play.transform, restart.transform, backToMenu.transform));
        coroutines[1] = StartCoroutine(Move(soundSettings.transform.position.y, 4f, false, soundSettings.transform));
        coroutines[2] = StartCoroutine(Move(score.transform.position.y, -4f, false, score.transform));

        screenFaderSE.Fader(0.3f, new Color(0, 0, 0, 0.4f), true);

        Camera.main.GetComponent<DrawLineMouseSE>().recharge = true;

        // Hiding the pause button is what marks the game as paused for TogglePause.
        pause.SetActive(false);
    }

    /// <summary>
    /// Shows the transforms first unless disable is set, then moves their y from min to max along a
    /// sine ease-out in steps of 0.05. It takes one step per frame and hides the transforms at the
    /// end when disable is set. Because the steps follow frames rather than time, a slide takes
    /// about 20 frames and still works while Time.timeScale is 0.
    /// </summary>
    private IEnumerator Move(float min, float max, bool disable, params Transform[] transforms)
    {
        if (!disable)
        {
            for (int i = 0; i < transforms.Length; i++)
            {
                transforms[i].gameObject.SetActive(true);
            }
        }

        for(float k = 0; k <= 1f; k += 0.05f)
        {
            float angle = k * Mathf.PI / 2;
            // For example, sliding from y -7 to 0, at k = 0.5 eased is sin(π/4) ≈ 0.707, which
            // gives y ≈ -2.05.
            float eased = Mathf.Sin(angle);
            for (int i = 0; i < transforms.Length; i++)
            {
                // Only y is animated; x comes from each transform's current position, which
                // SetXPosition sets before a pause.
                transforms[i].position = new Vector2(transforms[i].position.x, min + (eased * (max - min)));
            }
            yield return null;
        }

        if (disable)
        {
            for (int i = 0; i < transforms.Length; i++)
            {
                transforms[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Stops each stored slide that has a handle; the callers overwrite all three slots right
    /// after.
    /// </summary>
    private void ResetCoroutines()
    {
        for (int i = 0; i < coroutines.Length; ++i)
        {
            if (coroutines[i] != null)
            {
                StopCoroutine(coroutines[i]);
            }
        }
    }

    /// <summary>
    /// Reverses PressButtonPause: it resumes audio, slides the buttons up to 7 and the score down
    /// to -7, hiding them when done, clears the dim over 0.5 s and restores normal time.
    /// </summary>
    public void PressButtonPlay()
    {
        AudioContainer.Instance.ResumeAll();
        AudioContainer.PlaySound(SoundType.ButtonSound);

        ResetCoroutines();
        coroutines[0] = StartCoroutine(Move(play.transform.position.y, 7f, true, play.transform, restart.transform, backToMenu.transform));
        coroutines[1] = StartCoroutine(Move(soundSettings.transform.position.y, 7f, true, soundSettings.transform));
        coroutines[2] = StartCoroutine(Move(score.transform.position.y, -7f, true, score.transform));

        pause.SetActive(true);
        screenFaderSE.Fader(0.5f, new Color(0, 0, 0, 0.4f), true);

        // The slides keep running after time resumes, since they are frame-based.
        Time.timeScale = 1f;
        Camera.main.GetComponent<DrawLineMouseSE>().recharge = false;
    }
    /// <summary>
    /// Toggles between muted and full volume and stores 0 or 1 under the Volume preference key; the
    /// sprite indices match Start.
    /// </summary>
    public void SoundSettingsButton()
    {
        Image currentImage = soundSettings.GetComponent<Image>();
        if (AudioListener.volume != 0)
        {
            AudioListener.volume = 0f;
            PlayerPrefs.SetInt("Volume", 0);
            currentImage.sprite = soundSpriteState[1];
        }
        else
        {
            AudioListener.volume = 1f;
            PlayerPrefs.SetInt("Volume", 1);
            currentImage.sprite = soundSpriteState[0];
        }
    }
    public void EndMission_MenuButton()
    {
        AudioContainer.PlaySound(SoundType.ButtonSound);
        // LoadScene completes on a later frame, so resetting the global time scale after the call
        // still applies before the menu runs; without it, a game left paused would start the menu
        // frozen.
        SceneManager.LoadScene("MainMenu");
        Time.timeScale = 1f;
    }
    public void EndMission_RetryButton()
    {
        AudioContainer.PlaySound(SoundType.ButtonSound);

        int biome = (int)GameOptions.Instance.GetBiome();
        int missionNumber = GameOptions.Instance.GetMissionNumber();
        // Biome 0, mission 0 reloads the Tutorial scene; every other mission, infinite mode
        // included, reloads TwistedWay.
        if (biome == 0 && missionNumber == 0)
        {
            SceneManager.LoadScene("Tutorial");
        }
        else
        {
            SceneManager.LoadScene("TwistedWay");
        }

        Time.timeScale = 1f;
    }
    public void EndMission_NextMissionButton()
    {
        AudioContainer.PlaySound(SoundType.ButtonSound);
        int missionNumber = GameOptions.Instance.GetMissionNumber();
        Biome currentBiome = GameOptions.Instance.GetBiome();

        // The next number is stored before the destination is chosen, so even the menu path leaves
        // it incremented.
        GameOptions.Instance.SetMissionNumber(missionNumber + 1);
        GameOptions.Instance.SetInfinitiveMission(false);

        // Infinite mode (-1), or a mission that ManagerScript.IsLast reports as the biome's last,
        // returns to the menu instead of loading another level.
        if (missionNumber == -1 || ManagerScript.IsLast(currentBiome, missionNumber + 1)) // Last mission
        {
            SceneManager.LoadScene("MainMenu");
            Time.timeScale = 1f;
        }
        else
        {
            SceneManager.LoadScene("TwistedWay");
            Time.timeScale = 1f;
        }
    }
}
