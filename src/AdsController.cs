/*
 * Offers two static ad facades with the same delegates and events. AdsController never shows an
 * ad: ShowVideoAd runs the closed callback immediately. AdsControllerCT2 forwards video requests
 * to the AdsManager singleton.
 */
using UnityEngine;

using Ads;

/// <summary>
/// Static events outlive scene loads, so subscribers stay attached until ClearEvents is called.
/// </summary>
public static class AdsController
{
	public delegate void VideoAdClosed();
	public static event VideoAdClosed OnVideoAdClosed;

	public delegate void InterstitialAdClosed();
	public static event InterstitialAdClosed OnInterstitialAdClosed;

	public delegate void VideoAdFailed();
	public static event VideoAdFailed OnVideoAdFailed;

	public delegate void InterstitialAdFailed();
	public static event InterstitialAdFailed OnInterstitialAdFailed;

	public static void ShowVideoAd(VideoAdClosed VideoAdClosedEvent = null, VideoAdFailed VideoAdFailedEvent = null)
	{
		// The callback fires synchronously, so a caller continues as if a video had been watched.
		if (VideoAdClosedEvent != null) VideoAdClosedEvent();
	}

	public static void ShowInterstitialAd(InterstitialAdClosed InterstitialAdClosedEvent = null, InterstitialAdFailed InterstitialAdFailedEvent = null)
	{
	}

	/// <summary>
	/// Drops every subscriber of all four events at once.
	/// </summary>
	public static void ClearEvents()
	{
		OnVideoAdClosed = null;
		OnInterstitialAdClosed = null;
		OnVideoAdFailed = null;
		OnInterstitialAdFailed = null;
	}

}

public static class AdsControllerCT2
{

    private static AdsManager adsManager;
    private static bool isInited = false;

    public delegate void VideoAdClosed();
    public static event VideoAdClosed OnVideoAdClosed;

    public delegate void InterstitialAdClosed();
    public static event InterstitialAdClosed OnInterstitialAdClosed;

    public delegate void VideoAdFailed();
    public static event VideoAdFailed OnVideoAdFailed;

    public delegate void InterstitialAdFailed();
    public static event InterstitialAdFailed OnInterstitialAdFailed;

    public static void ShowVideoAd(VideoAdClosed VideoAdClosedEvent = null, VideoAdFailed VideoAdFailedEvent = null)
    {
        // Needs an AdsManager in the scene, because instance is dereferenced without a check.
        AdsManager.instance.ShowVideo();
    }

    public static void ShowInterstitialAd(InterstitialAdClosed InterstitialAdClosedEvent = null, InterstitialAdFailed InterstitialAdFailedEvent = null)
    {
    }

    public static void ClearEvents()
    {
        OnVideoAdClosed = null;
        OnInterstitialAdClosed = null;
        OnVideoAdFailed = null;
        OnInterstitialAdFailed = null;
    }
}
