// Plays the host's part for Level 1: sets what the level menu leaves in PlayerPrefs, builds the
// scene and steps frames, driving the truck into the parking spot and dropping one cargo box
// onto the floor on the way.
using UnityEngine;

PlayerPrefs.SetString("SelectedLevelGameObjectName", "Level 1");
PlayerPrefs.SetString("starScoreData_Level 1", "100,200,300");
var level = Level.Build();
var menu = level.menu;
var timer = level.manager.parkingTimerLabel;

var shown = "";
for (int frame = 1; frame <= 50; frame++) {
    level.truck.transform.position = new Vector3(System.Math.Min(frame, 20), 0, 0);
    if (frame == 15)
        level.cargo[0].transform.position = new Vector3(10, 0.4f, 0);
    Engine.Step(0.1f);

    var hud = $"coins {menu.coinsNumberLabel.text}, rings {menu.ringsNumberLabel.text}, timer {(timer.gameObject.activeSelf ? timer.text : "-")}, " +
        $"cargo {level.manager.currentCargoObjects}/{level.manager.totalCargoObjects}, level score {level.manager.currentLevelScore}";
    if (hud != shown)
        System.Console.WriteLine($"t={Time.time:0.0}s truck x={level.truck.transform.position.x}: {shown = hud}");
}

System.Console.WriteLine("Showing: " + (menu.gamewinCanvas.activeSelf ? "win canvas" : menu.gameoverCanvas.activeSelf ? "game-over canvas" : "gameplay canvas"));
System.Console.WriteLine("Total: " + menu.gamewinCanvas.GetComponentInChildren<DisplayTotal>().GetComponent<UnityEngine.UI.Text>().text);
System.Console.WriteLine("Saved stars (Level 1_currentLevelStars): " + PlayerPrefs.GetInt("Level 1_currentLevelStars"));
System.Console.WriteLine("PlayerCoins: " + PlayerPrefs.GetInt("PlayerCoins") + ", unlockedLevelCount: " + PlayerPrefs.GetInt("unlockedLevelCount"));
