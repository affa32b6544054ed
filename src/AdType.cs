/// <summary>
/// Enumerations of ad formats and of placement names per format; SkipUI matches a rewarded-ad
/// callback's scene string against AwardAdType.skip.ToString().
/// </summary>
public enum AdType
{
    NONE,
    SPLASH,         //开屏广告
    BANNER,         //横幅广告
    INTERSTITIAL,   //插屏广告
    NATIVE,         //信息流广告
    VIDEO,          //视频广告
}

public enum BannerAdType
{
    main
}

public enum InterstitialAdType
{
    none,
}

public enum NativeAdType
{
    achievement,
}

public enum InterstitialVideoAdType
{
    success,
    failed,
}

public enum AwardAdType
{
    revive, skip,
}
