using UnityEngine;

/// <summary>
/// Sits on a level button and shows its stars; LevelHowTO looks it up.
/// </summary>
public class StarsManager : MonoBehaviour {
}
