// Stand-in for the ad service, reached as ALRORIOSingleton<AdManager>.I: it never shows an ad.
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public bool IsInterstitialOnWin() => false;

    public bool IsInterstitialOnFailed() => false;

    public void DisplayInterstitial() => Debug.Log("An interstitial ad would show here.");
}
