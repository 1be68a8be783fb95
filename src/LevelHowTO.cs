/*
 * Builds a fixed how-to text for the selected level, shows it in the howTo Text and saves it to
 * PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelHowTO : ALRORIOSingleton<LevelHowTO> {
    public GameObject levelThumb;
    public GameObject howTo;

    public void GetLevelsData() {

        var lastClickedLevelName = PlayerPrefs.GetString("SelectedLevelGameObjectName");
        // The saved name must contain a space; its second word names the scene object holding the
        // StarsManager.
        var splits = lastClickedLevelName.Split(' ');
        var tempObj = GameObject.Find(splits[1]);
        var sm = tempObj.GetComponent<StarsManager>();

        var goalText = "Reach the end of level!\n\r\n\r";
        var avoidText = "Avoid blocks and rocks.\n\r";
        var cargoText = "Dont lose too much cargo.\n\r";
        var finishText = "Dump cargo or park on finish.\n\r";
        howTo.GetComponent<Text>().text = goalText + avoidText + cargoText + finishText;
        PlayerPrefs.SetString("SelectedLevelHowToText", goalText + avoidText + cargoText + finishText);

    }

}
