using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gameplay scene's menus: the HUD labels and the gameplay, win and game-over canvases.
/// </summary>
public class MenuHandlerGameplay : MonoBehaviour {
    public static MenuHandlerGameplay Instance;
    // Each label sits inside a panel that GameManager hides when its goal is off.
    public Text coinsNumberLabel;
    public Text ringsNumberLabel;
    public GameObject gameplayCanvas;
    public GameObject gamewinCanvas;
    public GameObject gameoverCanvas;
    public Analytics analytics;

    void Awake() {
        Instance = this;
    }

    public void EnableMenu(GameObject menu) {
        menu.SetActive(true);
    }

    public void DisableMenu(GameObject menu) {
        menu.SetActive(false);
    }
}
