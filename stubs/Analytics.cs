// Stand-in for the analytics service that MenuHandlerGameplay.analytics holds: it logs the
// screen views to the console and sends nothing.
using UnityEngine;

public class Analytics : MonoBehaviour
{
    public void LogScreenView(string screenName) => Debug.Log("Screen view: " + screenName);
}
