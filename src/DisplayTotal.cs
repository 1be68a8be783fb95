using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on the win canvas and shows the level's total in the Text on its own object.
/// </summary>
public class DisplayTotal : MonoBehaviour {
    public void Display(int total) {
        GetComponent<Text>().text = total.ToString();
    }
}
