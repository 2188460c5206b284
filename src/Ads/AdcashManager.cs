/*
 * Wraps one Adcash interstitial and re-raises its SDK callbacks as parameterless AdEvent events.
 * Awake builds the Interstitial from adcashID and attaches the five handlers, so adcashID has to
 * be set before the component wakes. LoadInterstitial and ShowInterstitial share two flags.
 * iBannerIsLoading marks a request in flight, and showiBannerAsap remembers a show that was asked
 * for while that request was pending. When the load completes, the AdLoaded handler replays the
 * queued show.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using AdcashSDK.Api;

namespace Ads
{
public class AdcashManager : MonoBehaviour
{
	/// <summary>
	/// Read only in Awake; changing it later does not affect the existing Interstitial.
	/// </summary>
	public string adcashID;
	
	public event AdEvent OnAdLoaded;
	public event AdEvent OnAdOpened;
	public event AdEvent OnAdClosed;
	public event AdEvent OnLeftApplication;
	public event AdEvent OnAdFailedToLoad;

	Interstitial iBanner;
	/// <summary>
	/// True from LoadInterstitial until the SDK reports either a successful or a failed load.
	/// </summary>
	bool iBannerIsLoading = false;
	/// <summary>
	/// Set when ShowInterstitial is called during a load; consumed by the AdLoaded handler.
	/// </summary>
	bool showiBannerAsap = false;

	private void Awake()
	{
		iBanner = new Interstitial(adcashID);
        iBanner.AdLoaded += iBanner_AdLoaded;
        iBanner.AdOpened += iBanner_AdOpened;
        iBanner.AdClosing += iBanner_AdClosed;
        iBanner.AdLeftApplication += iBanner_AdLeftApplication;
        iBanner.AdFailedToLoad += iBanner_AdFailedToLoad;
	}

	public void LoadInterstitial() {
		iBanner.LoadAd();
		iBannerIsLoading = true;
	}
	
	/// <summary>
	/// There are three outcomes: a loaded ad is shown, a pending load queues the show, and
	/// otherwise a load is started. In the last case nothing is queued, so the ad stays loaded
	/// until another call shows it.
	/// </summary>
	public void ShowInterstitial() {
		if(iBanner.IsLoaded()) {
			iBannerIsLoading = false;
			showiBannerAsap = false;
			iBanner.Show();
		} else if(iBannerIsLoading) {
			showiBannerAsap = true;
		} else {
			LoadInterstitial();
		}
	}

        void iBanner_AdLoaded(object sender, EventArgs e)
        {
            // Cleared before the show is replayed; otherwise the re-entrant ShowInterstitial call
            // could queue itself again instead of showing.
            iBannerIsLoading = false;
            if(OnAdLoaded != null) OnAdLoaded();

            if(showiBannerAsap) {
                // we have been trying to show this ad, but it was not available
                showiBannerAsap = false;
                ShowInterstitial();
            }
        }

        void iBanner_AdLeftApplication(object sender, EventArgs e)
        {
		if (OnLeftApplication != null) OnLeftApplication ();
        }

        void iBanner_AdClosed(object sender, EventArgs e)
        {
		if (OnAdClosed != null) OnAdClosed ();
        }

        void iBanner_AdFailedToLoad(object sender, AdFailedToLoadEventArgs e)	{
		// A failed load ends the loading; the queued show flag is kept, so a later successful load
		// still shows the ad.
		iBannerIsLoading = false;
		if (OnAdFailedToLoad != null) OnAdFailedToLoad ();
        }

        void iBanner_AdOpened(object sender, EventArgs e)
        {
            if(OnAdOpened != null) OnAdOpened();
        }
	
}
}
