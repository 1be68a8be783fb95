using UnityEngine;

/// <summary>
/// Marks the music sources that stay on when the level ends.
/// </summary>
public class Soundtracks : MonoBehaviour {
}
