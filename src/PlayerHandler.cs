using UnityEngine;

/// <summary>
/// Sits on the player's truck.
/// </summary>
public class PlayerHandler : MonoBehaviour {

    /// <summary>
    /// Lost cargo lowers the level score, which the stars are awarded from, by impactPenalty.
    /// </summary>
    public void cargoDropPenalty() {
        ALRORIOSingleton<GameManager>.I.currentLevelScore -= ALRORIOSingleton<GameManager>.I.impactPenalty;
    }
}
