/*
 * Drives the game's menu and mission UI the way a player would and checks what it shows. Tests set
 * PlayerPrefs, open the main menu or load a mission, advance the engine by frames or seconds, then
 * read back texts, colours, active flags, Time.timeScale and stored prefs. Play and Menu are the
 * two entry points: Play loads a mission through GamePrefsManager and returns its scene after one
 * simulated second, and Menu builds the menu and sets up its mission buttons for one biome. The
 * constructor puts shared settings back before every test.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One class, so the tests run one at a time: the engine's state is static.
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this runs before each one. It undoes a pause
    /// left at time scale 0, a muted volume and a switch to plane 1 made by earlier tests. The
    /// sound and ink tests show that volume and plane carry over from one load to the next.
    /// </summary>
    public GameTests()
    {
        Time.timeScale = 1;
        PlayerPrefs.SetInt("Volume", 1);
        PlayerPrefs.SetInt("CurrentPlane", 0);
    }

    /// <summary>Loads a mission the way the menu does and plays its first second.</summary>
    private static MissionScene Play(int biome, int mission)
    {
        // A mission of -1 means the biome's endless mode; the title, death and end-button tests
        // pass -1 for it.
        if (mission == -1)
            GamePrefsManager.Instance.LoadInfinitiveMission(biome);
        else
            GamePrefsManager.Instance.LoadMission(biome, mission);
        // The scene is wrapped right after the load request. Running one second lets the mission
        // finish its start-up before the test changes anything.
        MissionScene scene = Scenes.Mission(Engine.LoadedScene);
        Scenes.Run(1);
        return scene;
    }

    private static MenuScene Menu(Biome biome)
    {
        MenuScene menu = Scenes.Menu();
        // One frame runs before Setup, and each button then gets its own index and the chosen
        // biome. A test can call Menu again to see another biome on fresh buttons.
        Engine.Frame();
        for (int i = 0; i < menu.missionButtons.Length; i++)
            menu.missionButtons[i].Setup(i, biome);
        return menu;
    }

    [Fact]
    public void InkTextShowsTheWholeInk()
    {
        MissionScene scene = Play(0, 1);
        scene.drawLine.ink = 47.9f;
        Engine.Frame();
        // 47.9 ink shows as 47, not 48, so the count is truncated, not rounded.
        Assert.Equal("Ink: 47", scene.inkText.text);
    }

    [Fact]
    public void InkMeterLightsCellsForTheInkAndFlashesTheFirstLitCellWhenIdle()
    {
        MissionScene scene = Play(0, 1);
        scene.drawLine.isMousePressed = true;
        scene.drawLine.ink = 47;
        Scenes.Run(1);
        // With the mouse held and 47 ink on plane 0, cells 0 to 5 are dark and cells 6 onward are
        // lit, so lit cells fill from the high-index end.
        float[] alphas = scene.CellAlphas();
        Assert.All(alphas.Take(6), a => Assert.Equal(0, a));
        Assert.All(alphas.Skip(6), a => Assert.Equal(1, a));
        Color lit = scene.inkStatus.transform.GetChild(9).GetComponent<SpriteRenderer>().color;
        Color expected = Color.Lerp(scene.inkStatus.cellColors[2], scene.inkStatus.cellColors[1], 0.8f);
        // Only RGB is compared, because the alpha of a lit cell is what the flash changes.
        Assert.Equal((expected.r, expected.g, expected.b), (lit.r, lit.g, lit.b));

        // Idle, with cell 0 faded: the first lit cell flashes, the others stay lit.
        scene.drawLine.isMousePressed = false;
        Scenes.Run(0.2f);
        // Two samples 0.1 s apart must differ and lie strictly between faded and full, which shows
        // cell 6, the first lit one, is mid-flash. Cell 7 stays at 1.
        float flashing = scene.CellAlphas()[6];
        Scenes.Run(0.1f);
        Assert.InRange(flashing, 0.05f, 0.99f);
        Assert.NotEqual(flashing, scene.CellAlphas()[6]);
        Assert.Equal(1, scene.CellAlphas()[7]);

        // The second plane holds more ink, so the same ink lights fewer cells.
        PlayerPrefs.SetInt("CurrentPlane", 1);
        scene = Play(0, 1);
        scene.drawLine.isMousePressed = true;
        scene.drawLine.ink = 47;
        Scenes.Run(1);
        // After the switch to plane 1, the same 47 ink lights exactly three cells.
        Assert.Equal(3, scene.CellAlphas().Count(a => a == 1));
    }

    [Fact]
    public void MissionButtonsShowNumberStarsAndLockAndHidePastTheBiomesCount()
    {
        // Keys are progress_<biome>_<mission>, so these are Ice missions 0 and 1. With them stored
        // as 2 and 0, the test expects button 1 playable and button 2 locked.
        PlayerPrefs.SetInt("progress_1_0", 2);
        PlayerPrefs.SetInt("progress_1_1", 0);
        MissionButton[] buttons = Menu(Biome.Ice).missionButtons;
        // Ice labels are index plus one, so button 0 reads "1".
        Assert.Equal("1", buttons[0].textPro.text);
        Assert.Equal(new[] { 0, 0, 1 }, buttons[0].starts.Select(s => System.Array.IndexOf(buttons[0].starSprite, s.sprite)));
        // The third star takes the first colour of biome 1's row in SortingScript.colors.
        Assert.Equal(SortingScript.colors[1][0], buttons[0].starts[2].color);
        Assert.True(buttons[1].GetComponent<Button>().interactable);
        Assert.False(buttons[2].GetComponent<Button>().interactable);
        Assert.False(buttons[10].gameObject.activeSelf);

        // Biome 0 counts from its tutorial, mission 0, and has one mission more.
        buttons = Menu(Biome.Forest).missionButtons;
        Assert.Equal("0", buttons[0].textPro.text);
        Assert.True(buttons[10].gameObject.activeSelf);
    }

    [Fact]
    public void MissionButtonClickLoadsItsMission()
    {
        MissionButton[] buttons = Menu(Biome.Forest).missionButtons;
        // Forest's button 0 is the tutorial and loads its own scene. Other missions share the
        // TwistedWay scene, with the number kept in GameOptions.
        buttons[0].OnButtonClick();
        Assert.Equal("Tutorial", Engine.LoadedScene);

        buttons = Menu(Biome.Desert).missionButtons;
        buttons[3].OnButtonClick();
        Assert.Equal("TwistedWay", Engine.LoadedScene);
        Assert.Equal((Biome.Desert, 3, false), (GameOptions.Instance.GetBiome(), GameOptions.Instance.GetMissionNumber(), GameOptions.Instance.IsInfinitiveMission()));
    }

    [Fact]
    public void InfinitiveButtonShowsTheHighScoreInABiomesLookAndLoadsTheEndlessMission()
    {
        PlayerPrefs.SetInt(InfinitiveMissionButton.HIGHT_SCORE_KEY, 420);
        InfinitiveMissionButton button = Menu(Biome.Forest).infinitiveButton;
        Assert.Equal("420", button.textPro.text);
        // The look is the index of the one active foliage object. It picks the fill colour row
        // and, as the assertion after the click shows, the biome the endless mission runs in.
        int look = System.Array.FindIndex(button.folige, f => f.activeSelf);
        Assert.Equal(SortingScript.colors[look][1], button.fill.color);

        // 0.5 is shown as "50%" in the look's text colour. Turn(false) clears the text, shows the
        // lock, hides the cup and disables the Button component itself, not just its interactable
        // flag.
        button.SetPercent(0.5f);
        Assert.Equal("50%", button.textPro.text);
        Assert.Equal(MissionButton.textColor[look], button.textPro.color);
        button.Turn(false);
        Assert.Equal("", button.textPro.text);
        Assert.True(button.lockImage.gameObject.activeSelf);
        Assert.False(button.cupImage.gameObject.activeSelf);
        Assert.False(button.GetComponent<Button>().enabled);

        button.OnButtonClick();
        Assert.Equal("TwistedWay", Engine.LoadedScene);
        Assert.Equal(((Biome)look, -1, true), (GameOptions.Instance.GetBiome(), GameOptions.Instance.GetMissionNumber(), GameOptions.Instance.IsInfinitiveMission()));

        // A stored 0 is not shown.
        PlayerPrefs.SetInt(InfinitiveMissionButton.HIGHT_SCORE_KEY, 0);
        Assert.Equal("", Menu(Biome.Forest).infinitiveButton.textPro.text);
    }

    [Theory]
    [InlineData(0, 0, "TUTORIAL", 0)]
    [InlineData(0, 3, "LEVEL 3", 0)]
    [InlineData(1, 3, "LEVEL 4", 1)]
    [InlineData(3, 3, "LEVEL 4", 0)]
    [InlineData(2, -1, "INFINITIVE", 2)]
    public void TitleNamesTheMissionInItsBiomesColour(int biome, int mission, string title, int colour)
    {
        Text text = Play(biome, mission).ui.title.GetComponent<Text>();
        Assert.Equal(title, text.text);
        Assert.Equal(144, text.fontSize);
        Assert.Equal(MissionButton.textColor[colour], text.color);
    }

    [Fact]
    public void PauseAndResumeByButtonAndByEscape()
    {
        MissionScene scene = Play(1, 2);
        scene.ui.PressButtonPause();
        // Half a second after the press, time is stopped. The pause button gives way to play,
        // restart and sound, the first audio source is silent, the fader sits at alpha 0.4 and
        // drawing is set to recharge.
        Scenes.Run(0.5f);
        Assert.Equal(0, Time.timeScale);
        Assert.False(scene.ui.pause.activeSelf);
        Assert.True(scene.ui.play.activeSelf && scene.ui.restart.activeSelf && scene.ui.soundSettings.activeSelf);
        Assert.False(AudioContainer.Instance.audioSources[0].isPlaying);
        Assert.Equal(0.4f, scene.screenFader.GetComponent<Image>().color.a, 3);
        Assert.True(scene.drawLine.recharge);

        // Escape toggles pause. After it, the fader fades back to a clear, zero-alpha screen over
        // the next half second.
        Engine.Frame(1f / 60, KeyCode.Escape);
        Scenes.Run(0.5f);
        Assert.Equal(1, Time.timeScale);
        Assert.True(scene.ui.pause.activeSelf);
        Assert.False(scene.ui.play.activeSelf);
        Assert.True(scene.screenFader.screenClear);
        Assert.Equal(0, scene.screenFader.GetComponent<Image>().color.a, 3);

        // A second Escape pauses again within the same frame, and the play button resumes at once.
        Engine.Frame(1f / 60, KeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
        scene.ui.PressButtonPlay();
        Assert.Equal(1, Time.timeScale);

        // No pausing over the end screen.
        scene.ui.EndMissionGUI();
        Engine.Frame(1f / 60, KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SoundButtonTogglesAndTheVolumeOutlivesTheScene()
    {
        MissionScene scene = Play(0, 1);
        // One press mutes the listener and shows sprite 1. Setting the listener back to 1 by hand
        // does not survive a reload: the new scene brings back the muted state.
        scene.ui.SoundSettingsButton();
        Assert.Equal(0, AudioListener.volume);
        Assert.Same(scene.ui.soundSpriteState[1], scene.ui.soundSettings.GetComponent<Image>().sprite);

        AudioListener.volume = 1;
        scene = Play(0, 1);
        Assert.Equal(0, AudioListener.volume);
        Assert.Same(scene.ui.soundSpriteState[1], scene.ui.soundSettings.GetComponent<Image>().sprite);
        scene.ui.SoundSettingsButton();
        Assert.Equal(1, AudioListener.volume);
        Assert.Same(scene.ui.soundSpriteState[0], scene.ui.soundSettings.GetComponent<Image>().sprite);
    }

    [Theory]
    [InlineData(true, "VICTORY")]
    [InlineData(false, "DEFEAT")]
    public void EndScreenShowsVictoryOrDefeat(bool victory, string text)
    {
        MissionScene scene = Play(1, 2);
        // The static victoryMission flag has to be set before EndMissionGUI, which reads it to
        // pick the text. NextMission stays active but can be pressed only after a victory.
        MissionManager.victoryMission = victory;
        scene.ui.EndMissionGUI();
        Assert.True(scene.ui.EndMissionUI.activeSelf);
        Assert.Equal(text, scene.End("FinalMissionText").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(victory, scene.End("NextMission").GetComponent<Button>().interactable);
        Assert.False(scene.ui.pause.GetComponent<Button>().interactable);
    }

    [Fact]
    public void DeathInAMissionShowsDefeatAfterTheExplosion()
    {
        MissionScene scene = Play(1, 2);
        scene.ui.PlayerDead();
        // playerDead is set within half a second, but the end screen waits until a full second has
        // passed. On a death defeat, NextMission is hidden, drawing and camera tracking stop, and
        // the screen is left faded.
        Scenes.Run(0.5f);
        Assert.True(InGameUIManagerScript.playerDead);
        Assert.False(scene.ui.EndMissionUI.activeSelf);
        Scenes.Run(0.5f);
        Assert.True(scene.ui.EndMissionUI.activeSelf);
        Assert.Equal("DEFEAT", scene.End("FinalMissionText").GetComponent<TextMeshProUGUI>().text);
        Assert.False(scene.End("NextMission").activeSelf);
        Assert.False(scene.drawLine.enabled);
        Assert.False(scene.drawLine.GetComponent<TrackingCamera>().enabled);
        Assert.False(scene.screenFader.screenClear);
    }

    [Fact]
    public void DeathInTheEndlessModeCountsTheScoreAndStoresANewHighScore()
    {
        PlayerPrefs.SetInt(InfinitiveMissionButton.HIGHT_SCORE_KEY, 250);
        int coins = PlayerPrefs.GetInt("coins");
        MissionScene scene = Play(0, -1);
        ScoreManager.Instance.presentScore = 300;
        scene.ui.PlayerDead();
        // At 1.2 s, beating the stored 250 with 300 already shows the new-highscore text.
        // FinalScore still shows the old best, and Score is still counting up.
        Scenes.Run(1.2f);
        Assert.Equal("NEW\nHIGHSCORE", scene.End("FinalMissionText").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("250", scene.End("FinalScore").GetComponent<Text>().text);
        Assert.NotEqual("300", scene.End("Score").GetComponent<Text>().text);
        Assert.False(scene.End("NextMission").activeSelf || scene.End("BuyPlanes").activeSelf);
        // One more second lets the count reach 300, store it as the high score and add the 300 to
        // the coins.
        Scenes.Run(1);
        Assert.Equal("300", scene.End("Score").GetComponent<Text>().text);
        Assert.Equal(300, PlayerPrefs.GetInt(InfinitiveMissionButton.HIGHT_SCORE_KEY));
        Assert.Equal(coins + 300, PlayerPrefs.GetInt("coins"));

        scene = Play(0, -1);
        ScoreManager.Instance.presentScore = 100;
        scene.ui.PlayerDead();
        Scenes.Run(2);
        // A run of 100 is shown as a plain score and leaves the stored 300 in place.
        Assert.Equal("SCORE", scene.End("FinalMissionText").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(300, PlayerPrefs.GetInt(InfinitiveMissionButton.HIGHT_SCORE_KEY));
    }

    [Fact]
    public void EndButtonsLoadTheMenuTheSameMissionOrTheNextOne()
    {
        MissionScene scene = Play(1, 2);
        scene.ui.PressButtonPause();
        // Leaving for the menu from a paused mission puts time scale back to 1.
        scene.ui.EndMission_MenuButton();
        Assert.Equal(("MainMenu", 1f), (Engine.LoadedScene, Time.timeScale));

        // Retry reloads the tutorial scene for mission 0 and TwistedWay for any other mission.
        Play(0, 0).ui.EndMission_RetryButton();
        Assert.Equal("Tutorial", Engine.LoadedScene);
        Play(0, 1).ui.EndMission_RetryButton();
        Assert.Equal("TwistedWay", Engine.LoadedScene);

        Play(1, 2).ui.EndMission_NextMissionButton();
        Assert.Equal(("TwistedWay", 3), (Engine.LoadedScene, GameOptions.Instance.GetMissionNumber()));
        // Mission 9 is Ice's last, since button 10 is hidden there, so Next goes to the menu. From
        // endless mode, Next also returns to the menu and clears the infinitive flag.
        Play(1, 9).ui.EndMission_NextMissionButton();
        Assert.Equal("MainMenu", Engine.LoadedScene);
        Play(1, -1).ui.EndMission_NextMissionButton();
        Assert.Equal(("MainMenu", false), (Engine.LoadedScene, GameOptions.Instance.IsInfinitiveMission()));
    }
}
