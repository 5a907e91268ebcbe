/*
 * Keeps one long-lived ad controller that polls EasyMobile's AdManager, reloading interstitial and
 * rewarded ads that are not ready, showing a top banner, and playing ads only when the SDK reports
 * them ready. Start registers the first instance, subscribes the completion events that mark ads
 * closed, and schedules the polling once. Each ad type keeps a state field that CheckInterstitial
 * and CheckVideo read to avoid overlapping loads. Loading, Ok and Failed are set only through the
 * public setters, and Closed also comes from the SDK's completion event.
 */
using UnityEngine;
using EasyMobile;

public class ADSManager : MonoBehaviour
{
    public enum interstitialState
    {
        loading,
        ok,
        failed,
        closed
    }
    public static ADSManager _instance;

    [HideInInspector]
    public interstitialState interState;

    [HideInInspector]
    public bool IsInterstisialsAdReady;

    public enum videoState
    {
        loading,
        ok,
        failed,
        closed
    }

    [HideInInspector]
    public videoState vidoState;

    [HideInInspector]
    public bool IsRewardedVideoAdReady;

    bool bStartRequestADS;
    // Use this for initialization
    void Start()
    {
        // Only the first instance initializes; later copies skip setup and stay unregistered. Both
        // states start as failed so the first poll requests a load.
        if(_instance==null)
        {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
            interState = interstitialState.failed;
            vidoState = videoState.failed;
            AdManager.InterstitialAdCompleted += SetInstertitialClosed;
            AdManager.RewardedAdCompleted += SetRewardedVideoClosed;
            StartRequestADS();
        }

    }

    public void StartRequestADS()
    {
        // Guards against stacking a second set of repeating invokes, which would poll twice as
        // often.
        if (!bStartRequestADS)
        {
            bStartRequestADS = true;
            // Interstitials are checked 0.5 s after start and then every 20 s, rewarded video
            // every 30 s, and the banner appears once after 10 s.
            InvokeRepeating("CheckInterstitial", 0.5f, 20);
            InvokeRepeating("CheckVideo", 0.5f, 30);
            Invoke("ShowBanner", 10);
        }
    }

    void ShowBanner()
    {
        AdManager.ShowBannerAd(BannerAdPosition.Top);
    }

    void HidBanner()
    {
        AdManager.HideBannerAd();
    }
    private void OnDestroy()
    {
        // Only the registered instance destroys the banner, so destroying an unregistered copy
        // leaves it in place.
        if (_instance == this)
            AdManager.DestroyBannerAd();
    }
    void CheckInterstitial()
    {
        // A load is requested only when the SDK has no ad ready and the state is failed or closed;
        // loading or ok means a request is already pending or done.
        if (AdManager.IsInterstitialAdReady())
            return;
        if (interState == interstitialState.loading || interState == interstitialState.ok)
            return;
        LoadInterstitial();
    }
    void CheckVideo()
    {
        if (AdManager.IsRewardedAdReady())
            return;
        if (vidoState == videoState.loading || vidoState == videoState.ok)
            return;
        LoadRewardedVideo();
    }

    public bool GetInterstitialReady()
    {
        return AdManager.IsInterstitialAdReady();
    }

    public bool GetVideoReady()
    {
        return AdManager.IsRewardedAdReady();
    }
    /// <summary>
    /// Does nothing when no interstitial is ready, so callers should check GetInterstitialReady
    /// first if they need to know.
    /// </summary>
    public void ShowInterstitial()
    {
        if (AdManager.IsInterstitialAdReady())
        {
            AdManager.ShowInterstitialAd();
        }
    }

    public void ShowRewardedVideo()
    {
        if (AdManager.IsRewardedAdReady())
        {
            AdManager.ShowRewardedAd();
        }
    }

    void LoadInterstitial()
    {
        // The state is set before the SDK call so a poll arriving during the request sees loading
        // and skips.
        SetInstertitialLoadingState();
        AdManager.LoadInterstitialAd();
    }
    void LoadRewardedVideo()
    {
        SetRewardedVideoLoadingState();
        AdManager.LoadRewardedAd();
    }

    public void SetInstertitialLoadingState()
    {
        interState = interstitialState.loading;
    }

    public void SetInstertitialOk()
    {
            interState = interstitialState.ok;
    }

    public void SetInstertitialFailed()
    {
        interState = interstitialState.failed;
    }

    public void SetInstertitialClosed()
    {
        interState = interstitialState.closed;
    }

    public void SetRewardedVideoLoadingState()
    {
        vidoState = videoState.loading;
    }

    public void SetRewardedVideoOk()
    {
            vidoState = videoState.ok;
    }

    public void SetRewardedVideoFailed()
    {
        vidoState = videoState.failed;
    }

    public void SetRewardedVideoClosed()
    {
        vidoState = videoState.closed;
    }

}
