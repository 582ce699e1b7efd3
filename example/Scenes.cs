// The engine's part: builds in code the objects that the level-select menu and the mission scene
// hold, with their inspector fields filled, as loading the scene would. Used by the example and
// the tests.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using TMPro;

/// <summary>
/// Holds the menu objects that Menu builds, for the caller to set up, click and read.
/// </summary>
public class MenuScene
{
    /// <summary>
    /// Entries stay null until Menu fills them, one per pooled button.
    /// </summary>
    public MissionButton[] missionButtons = new MissionButton[Scenes.MissionButtonPool];
    public InfinitiveMissionButton infinitiveButton;
}

/// <summary>
/// References into a built mission scene; Mission fills the fields, which stay null on a
/// MissionScene made any other way.
/// </summary>
public class MissionScene
{
    public DrawLineMouseSE drawLine;
    public Text inkText;
    public InkStatus_Script inkStatus;
    public ScreenFaderSE screenFader;
    public InGameUIManagerScript ui;
    public Transform player;

    /// <summary>A child of the end screen, by the name the script looks it up by.</summary>
    public GameObject End(string name)
    {
        // Only direct children are searched and the first name match wins; null when none matches,
        // e.g. End("Retry") gives the Retry button's object.
        foreach (Transform t in ui.EndMissionUI.transform)
            if (t.name == name) return t.gameObject;
        return null;
    }

    /// <summary>The alpha of each ink meter cell, in child order.</summary>
    public float[] CellAlphas()
    {
        // Only the ten cells are children of the meter: Ink Background is made at the root, so it
        // is not counted.
        Transform meter = inkStatus.transform;
        return Enumerable.Range(0, meter.childCount).Select(i => meter.GetChild(i).GetComponent<SpriteRenderer>().color.a).ToArray();
    }
}

public static class Scenes
{
    /// <summary>As many mission buttons as the largest biome has missions.</summary>
    public const int MissionButtonPool = 11;

    /// <summary>Runs the engine for the given seconds, sixty frames a second.</summary>
    public static void Run(float seconds)
    {
        // The cast truncates: 1 runs 60 frames, 0.5 runs 30, and anything under 1/60 runs none.
        for (int frames = (int)(seconds * 60); frames > 0; frames--)
            Engine.Frame();
    }

    public static MenuScene Menu()
    {
        // Loading comes first because it clears earlier objects and coroutines, so objects built
        // before it would be lost.
        SceneManager.LoadScene("MainMenu");
        // On its first frame AudioContainer publishes Instance for PlaySound and sets the volume
        // from the stored Volume, 1 when unset.
        AddAudio();
        MenuScene scene = new MenuScene();
        for (int i = 0; i < MissionButtonPool; i++)
        {
            MissionButton button = Add<MissionButton>("Mission " + i);
            // The Button sits on the button's own object, where GetComponent<Button> finds it and
            // Program reads its interactable flag.
            button.gameObject.AddComponent<Button>();
            button.fill = Add<Image>("Fill", button.transform);
            button.outline = Add<Image>("Outline", button.transform);
            button.decor = Add<Image>("Decor", button.transform);
            button.starts = new[] { Add<Image>("Star 0", button.transform), Add<Image>("Star 1", button.transform), Add<Image>("Star 2", button.transform) };
            button.starSprite = new[] { new Sprite { name = "star" }, new Sprite { name = "no star" } };
            button.foliage = Foliage(4, button.transform);
            button.textPro = Add<TextMeshProUGUI>("Number", button.transform);
            scene.missionButtons[i] = button;
        }

        InfinitiveMissionButton infinitive = Add<InfinitiveMissionButton>("Infinitive Mission");
        infinitive.gameObject.AddComponent<Button>();
        infinitive.fill = Add<Image>("Fill", infinitive.transform);
        infinitive.outline = Add<Image>("Outline", infinitive.transform);
        infinitive.decor = Add<Image>("Decor", infinitive.transform);
        infinitive.playArrow_0 = Add<Image>("Play Arrow 0", infinitive.transform);
        infinitive.playArrow_1 = Add<Image>("Play Arrow 1", infinitive.transform);
        infinitive.cupImage = Add<Image>("Cup", infinitive.transform);
        infinitive.folige = Foliage(3, infinitive.transform);
        infinitive.lockImage = Add<Image>("Lock", infinitive.transform);
        infinitive.lockImage.gameObject.SetActive(false);
        infinitive.textPro = Add<TextMeshProUGUI>("High Score", infinitive.transform);
        scene.infinitiveButton = infinitive;
        return scene;
    }

    public static MissionScene Mission(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
        AddAudio();
        MissionScene scene = new MissionScene();
        // The player is an empty object at the origin, whose x the camera follows.
        scene.player = Make("Plane").transform;

        GameObject camera = Add<Camera>("Main Camera").gameObject;
        scene.drawLine = camera.AddComponent<DrawLineMouseSE>();
        // Two entries, for plane indices 0 and 1; ink starts at plane 0's full amount.
        scene.drawLine.maxInkByPlane = new float[] { 100, 150 };
        scene.drawLine.ink = 100;
        // The target is set before any frame runs, since TrackingCamera.Update reads
        // target.position every frame.
        camera.AddComponent<TrackingCamera>().target = scene.player;

        scene.inkText = Add<Text>("Ink");
        scene.inkText.gameObject.AddComponent<Ink>();

        scene.inkStatus = Add<InkStatus_Script>("Ink Status");
        scene.inkStatus.inkBackground = Make("Ink Background").transform;
        scene.inkStatus.cellColors = new[] { new Color(0.3f, 0.8f, 0.3f), new Color(1, 0.8f, 0.2f), new Color(0.9f, 0.2f, 0.2f) };
        // Ten cells, each white at alpha 1 until coloured; CellAlphas reads them in this order.
        for (int i = 0; i < 10; i++)
            Add<SpriteRenderer>("Cell " + i, scene.inkStatus.transform);

        Image fader = Add<Image>("Screen Fader");
        // The fader starts clear, matching the initial true of ScreenFaderSE.screenClear, so its
        // first Fader call fades toward a colour.
        fader.color = new Color(0, 0, 0, 0);
        scene.screenFader = fader.gameObject.AddComponent<ScreenFaderSE>();
        // Its Awake on the first frame sets ScoreManager.Instance, which Program writes to once
        // the mission has run.
        Add<ScoreManager>("Score Manager");

        GameObject end = Make("EndMissionUI");
        // The end screen starts hidden; the order its children are added here is the order Program
        // prints them in.
        end.SetActive(false);
        Add<Button>("NextMission", end.transform);
        Add<TextMeshProUGUI>("FinalMissionText", end.transform);
        // FinalScore starts hidden even after its parent is shown.
        Add<Text>("FinalScore", end.transform).gameObject.SetActive(false);
        Add<Button>("Retry", end.transform);
        Add<Button>("Menu", end.transform);
        // MissionManager sits on its own root object, but its score count writes into the end
        // screen's Score label.
        Add<MissionManager>("Mission Manager").scoreText = Add<Text>("Score", end.transform);
        Add<Text>("Score-2", end.transform);
        Add<Button>("BuyPlanes", end.transform);

        InGameUIManagerScript ui = Add<InGameUIManagerScript>("InGame UI");
        ui.restart = Make("Restart");
        ui.backToMenu = Make("Back To Menu");
        // The pause object needs a Button, whose interactable flag ShowScreen prints.
        ui.pause = Add<Button>("Pause").gameObject;
        ui.play = Make("Play");
        ui.soundSettings = Add<Image>("Sound Settings").gameObject;
        ui.image = Make("Image");
        ui.score = Make("Score");
        ui.EndMissionUI = end;
        ui.title = Add<Text>("Title").gameObject;
        ui.title.AddComponent<NicerOutline>();
        ui.soundSpriteState = new[] { new Sprite { name = "sound on" }, new Sprite { name = "sound off" } };
        ui.titlesColors = MissionButton.textColor;
        ui.outlineColors = MissionButton.outlineColor;
        scene.ui = ui;
        return scene;
    }

    private static void AddAudio()
    {
        GameObject audio = Make("Audio Container");
        // Two sources, one per SoundType value, so the cast in PlaySound indexes 0 or 1.
        audio.AddComponent<AudioContainer>().audioSources = new[] { audio.AddComponent<AudioSource>(), audio.AddComponent<AudioSource>() };
    }

    private static GameObject[] Foliage(int count, Transform parent)
    {
        GameObject[] foliage = new GameObject[count];
        for (int i = 0; i < count; i++)
            foliage[i] = Make("Foliage " + i, parent);
        return foliage;
    }

    private static GameObject Make(string name, Transform parent = null)
    {
        GameObject gameObject = new GameObject(name, typeof(RectTransform));
        gameObject.transform.parent = parent;
        return gameObject;
    }

    private static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }
}
