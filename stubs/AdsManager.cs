// Stand-in for the game's ad service: it shows no ad and nothing is earned; each request is printed.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void OnLoadingGameplay() => Debug.Log("AdsManager OnLoadingGameplay");

    public void OnExit() => Debug.Log("AdsManager OnExit");

    public void ShowBanner() => Debug.Log("AdsManager ShowBanner");

    public void HideBanner() => Debug.Log("AdsManager HideBanner");

    public void ShowInterstitial() => Debug.Log("AdsManager ShowInterstitial");
}
