using UnityEngine;

/// <summary>
/// Marks the level's ring container; GameManager counts its children.
/// </summary>
public class PassableRings : MonoBehaviour {
}
