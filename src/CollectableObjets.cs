using UnityEngine;

/// <summary>
/// Marks the level's coin container; GameManager counts its children.
/// </summary>
public class CollectableObjets : MonoBehaviour {
}
