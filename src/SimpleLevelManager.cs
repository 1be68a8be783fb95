using UnityEngine;

/// <summary>
/// Holds the level roots that SimulatorManager picks from.
/// </summary>
public class SimpleLevelManager : ALRORIOSingleton<SimpleLevelManager> {
    public GameObject[] levels;
}
