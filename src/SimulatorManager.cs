/*
 * Activates the level whose GameObject name matches the one stored in PlayerPrefs under
 * SelectedLevelGameObjectName, deactivates every other entry in SimpleLevelManager's levels, and
 * remembers the match in currentLevelActive.
 */
using UnityEngine;


public class SimulatorManager : ALRORIOSingleton<SimulatorManager>
{
    public string currentLevelName;
    public GameObject currentLevelActive;

    void Start()
    {
        currentLevelName = PlayerPrefs.GetString("SelectedLevelGameObjectName");

        foreach (GameObject go in ALRORIOSingleton<SimpleLevelManager>.I.levels)
        {
            if (go.gameObject.name == currentLevelName)
            {
                currentLevelActive = go.gameObject;
                go.gameObject.SetActive(true);
            }
            else
            {
                go.gameObject.SetActive(false);
            }
        }
    }
}
