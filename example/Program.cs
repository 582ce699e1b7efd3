// The example plays the engine's part: it builds the scenes' objects (Scenes), runs frames,
// presses keys and buttons, and prints what the screen shows after each step.
// Usage: dotnet run --project example -- BIOME MISSION OUTCOME SCORE
//   MISSION -1 is the endless mode; OUTCOME is win, lose or die.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Missing arguments default to biome 0, mission 1, win and score 300; int.Parse throws on
// non-numbers.
int biome = args.Length > 0 ? int.Parse(args[0]) : 0;
int mission = args.Length > 1 ? int.Parse(args[1]) : 1;
string outcome = args.Length > 2 ? args[2] : "win";
int score = args.Length > 3 ? int.Parse(args[3]) : 300;

// A saved game: the missions before the chosen one played, and an endless best of 250.
for (int i = 0; i < mission; i++)
    PlayerPrefs.SetInt("progress_" + biome + "_" + i, i % 3 + 1);
PlayerPrefs.SetInt(InfinitiveMissionButton.HIGHT_SCORE_KEY, 250);

MenuScene menu = Scenes.Menu();
// Six frames run Awake and Start on the new buttons before Setup is called.
Scenes.Run(0.1f);
for (int i = 0; i < menu.missionButtons.Length; i++)
    menu.missionButtons[i].Setup(i, (Biome)biome);
Console.WriteLine($"== Level select, biome {(Biome)biome}");
foreach (MissionButton b in menu.missionButtons.Where(b => b.gameObject.activeSelf))
    Console.WriteLine($"   mission {b.textPro.text,2}: {(b.GetComponent<Button>().interactable ? "open  " : "locked")} stars {b.starts.Count(s => s.sprite == b.starSprite[0])}");
InfinitiveMissionButton endless = menu.infinitiveButton;
// FindIndex gives the first active foliage index, or -1 when none is active.
Console.WriteLine($"   endless: best \"{endless.textPro.text}\", biome look {Array.FindIndex(endless.folige, f => f.activeSelf)}");

// ElementAtOrDefault gives null past the eleven pooled buttons, so mission 12, like -2, reaches
// the error branch.
MissionButton chosen = mission >= 0 ? menu.missionButtons.ElementAtOrDefault(mission) : null;
if (mission == -1)
    endless.OnButtonClick();
else if (chosen != null && chosen.gameObject.activeSelf)
    chosen.OnButtonClick();
else
{
    Console.WriteLine($"   biome {(Biome)biome} has no mission {mission}");
    // The top-level return is the exit code.
    return 1;
}
Loaded();

// LoadScene inside Mission drops every menu object and coroutine before the mission objects are
// built.
MissionScene scene = Scenes.Mission(Engine.LoadedScene);
Scenes.Run(1);
Console.WriteLine("== Mission started");
ShowScreen();
// With no stored CurrentPlane, full ink is maxInkByPlane[0], 100, so this leaves 35 of 100.
scene.drawLine.ink = 35;
Scenes.Run(1);
Console.WriteLine("== Ink drawn down to 35");
ShowScreen();

// Escape counts as pressed for this one frame only, since Engine.Frame clears the keys afterwards.
Engine.Frame(1f / 60, KeyCode.Escape);
Scenes.Run(0.5f);
Console.WriteLine("== Escape: paused");
ShowScreen();
Engine.Frame(1f / 60, KeyCode.Escape);
Scenes.Run(0.5f);
Console.WriteLine("== Escape: resumed");
ShowScreen();
scene.ui.SoundSettingsButton();
Console.WriteLine($"== Sound button: volume {AudioListener.volume}, icon \"{scene.ui.soundSettings.GetComponent<Image>().sprite.name}\"");
scene.ui.SoundSettingsButton();
Console.WriteLine($"== Sound button: volume {AudioListener.volume}, icon \"{scene.ui.soundSettings.GetComponent<Image>().sprite.name}\"");

if (outcome == "die")
{
    // Set before PlayerDead so anything it starts reads the final score.
    ScoreManager.Instance.presentScore = score;
    scene.ui.PlayerDead();
    // A count run with missionCompleted false stores the score only when it beats the best: 300
    // replaces the seeded 250, while 200 leaves it.
    Scenes.Run(2);
    Console.WriteLine($"== Died with score {score}; stored high score {PlayerPrefs.GetInt(InfinitiveMissionButton.HIGHT_SCORE_KEY)}");
}
else
{
    // Lose leaves victoryMission false.
    MissionManager.victoryMission = outcome == "win";
    scene.ui.EndMissionGUI();
    Scenes.Run(0.1f);
    Console.WriteLine($"== Mission {(outcome == "win" ? "won" : "lost")}");
}
ShowScreen();
foreach (Transform t in scene.ui.EndMissionUI.transform)
{
    // TextMeshPro text is tried first, then legacy Text; a child with neither prints no quoted
    // text.
    string text = t.GetComponent<TextMeshProUGUI>()?.text ?? t.GetComponent<Text>()?.text;
    Button button = t.GetComponent<Button>();
    Console.WriteLine($"   {t.name}: {(t.gameObject.activeSelf ? "shown" : "hidden")}{(text != null ? $" \"{text.Replace('\n', ' ')}\"" : "")}{(button != null ? (button.interactable ? " interactable" : " not interactable") : "")}");
}

// Lose and die both press Retry.
if (outcome == "win")
{
    Console.WriteLine("== Next pressed");
    scene.ui.EndMission_NextMissionButton();
}
else
{
    Console.WriteLine("== Retry pressed");
    scene.ui.EndMission_RetryButton();
}
Loaded();
return 0;

void Loaded()
{
    GameOptions options = GameOptions.Instance;
    Console.WriteLine($"   loaded scene {Engine.LoadedScene}: biome {options.GetBiome()}, mission {options.GetMissionNumber()}, endless {options.IsInfinitiveMission()}, timeScale {Time.timeScale}");
}

void ShowScreen()
{
    Text title = scene.ui.title.GetComponent<Text>();
    Color c = title.color;
    // Alpha 0.99 or more prints '#', above 0.01 '+', else '.'; alphas 1, 0.5, 0 give "#+.".
    string cells = string.Concat(scene.CellAlphas().Select(a => a >= 0.99f ? '#' : a > 0.01f ? '+' : '.'));
    // Channels scale to 0-255 and truncate: 0.9 prints as 229.
    Console.WriteLine($"   title \"{title.text}\" size {title.fontSize} colour ({(int)(c.r * 255)}, {(int)(c.g * 255)}, {(int)(c.b * 255)}, a {c.a:0.##})");
    Console.WriteLine($"   \"{scene.inkText.text}\"  meter [{cells}]  timeScale {Time.timeScale}  volume {AudioListener.volume}");
    Console.WriteLine($"   pause {Shown(scene.ui.pause)}, play {Shown(scene.ui.play)}, restart {Shown(scene.ui.restart)}, menu {Shown(scene.ui.backToMenu)}, sound {Shown(scene.ui.soundSettings)}, pause button {(scene.ui.pause.GetComponent<Button>().interactable ? "interactable" : "not interactable")}, fader a {scene.screenFader.GetComponent<Image>().color.a:0.##}, end screen {Shown(scene.ui.EndMissionUI)}");
}

// activeSelf ignores parents, so a child of a hidden object still prints as shown.
string Shown(GameObject gameObject) => gameObject.activeSelf ? "shown" : "hidden";
