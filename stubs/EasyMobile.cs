// Stand-in for Easy Mobile's ad service (EasyMobile.AdManager): a plain stand-in that shows no ads and earns nothing.
namespace EasyMobile
{
    public enum BannerAdPosition
    {
        Top,
        Bottom
    }

    public static class AdManager
    {
        static bool bInterstitialReady, bRewardedReady;

        /// <summary>
        /// The stand-in's own: whether a banner is on the screen.
        /// </summary>
        public static bool bBannerShown { get; private set; }

        public static event Action InterstitialAdCompleted;
        public static event Action RewardedAdCompleted;

        public static void ShowBannerAd(BannerAdPosition position) => bBannerShown = true;
        public static void HideBannerAd() => bBannerShown = false;
        public static void DestroyBannerAd() => bBannerShown = false;

        public static void LoadInterstitialAd() => bInterstitialReady = true;
        public static bool IsInterstitialAdReady() => bInterstitialReady;

        public static void ShowInterstitialAd()
        {
            bInterstitialReady = false;
            InterstitialAdCompleted?.Invoke();
        }

        public static void LoadRewardedAd() => bRewardedReady = true;
        public static bool IsRewardedAdReady() => bRewardedReady;

        public static void ShowRewardedAd()
        {
            bRewardedReady = false;
            RewardedAdCompleted?.Invoke();
        }
    }
}
