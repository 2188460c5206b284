/*
 * Holds the persistent ad singleton. Awake keeps the first instance, marks it DontDestroyOnLoad,
 * enables ads, initializes Unity Ads and subscribes to the AdcashManager's events, which it
 * re-raises under interstitial names. Interstitial load and show calls pass through the adsEnabled
 * gate to Adcash. Videos go straight to Unity Ads.
 */
using UnityEngine;
using UnityEngine.Advertisements;

namespace Ads
{
    /// <summary>
    /// Parameterless signature shared by both managers' events.
    /// </summary>
    public delegate void AdEvent();

	public class AdsManager : MonoBehaviour 
	{
		public event AdEvent OnInterstitialShow;
		public event AdEvent OnInterstitialHide;
		public event AdEvent OnInterstitialClick;
		public event AdEvent OnInterstitialLoaded;
		public event AdEvent OnInterstitialFailedToLoad;
		public event AdEvent OnVideoShow;
		
		private static AdsManager _instance;
		
		/// <summary>
		/// Falls back to a scene search when the cached reference is missing or destroyed; returns
		/// null if no AdsManager exists.
		/// </summary>
		public static AdsManager instance
		{
			get
			{
				if (!_instance)
				{
					_instance = FindObjectOfType<AdsManager>();
				}
				
				return _instance;
			}
		}
		
		public AdcashManager adcash;

		public string unityAdsAndroid;
		public string unityAdsIOS;

		public bool useAdcash = false;
		
		/// <summary>
		/// Toggled only by EnableAds and DisableAds; Awake sets it to true.
		/// </summary>
		public bool adsEnabled { get; private set; }

		/// <summary>
		/// Requires the adcash field to be assigned. It runs once, for the surviving instance only,
		/// so the handlers are not attached twice.
		/// </summary>
		private void InitAdcash()
		{
			adcash.OnAdLoaded += OnAdLoaded;
			adcash.OnAdOpened += OnAdOpened;
			adcash.OnAdClosed += OnAdClosed;
			adcash.OnAdFailedToLoad += OnAdFailedToLoad;
			adcash.OnLeftApplication += OnLeftApplication;
		}

		private void OnAdLoaded()
		{
			if (OnInterstitialLoaded != null) OnInterstitialLoaded();
		}
		
		private void OnAdOpened()
		{
			if (OnInterstitialShow != null) OnInterstitialShow();
		}
		
		private void OnAdClosed()
		{
			if (OnInterstitialHide != null) OnInterstitialHide();
		}
		
		private void OnAdFailedToLoad()
		{
			if (OnInterstitialFailedToLoad != null) OnInterstitialFailedToLoad();
		}
		
		/// <summary>
		/// An ad that sent the user out of the app is reported as a click.
		/// </summary>
		private void OnLeftApplication()
		{
			if (OnInterstitialClick != null) OnInterstitialClick();
		}
		
		public void EnableAds() { adsEnabled = true; }
		public void DisableAds() { adsEnabled = false; }
		
		private void Awake ()
		{
			// The _instance == this case covers a getter call that cached this object before its
			// own Awake ran.
			if (!_instance || _instance == this)
			{
				_instance = this;
				DontDestroyOnLoad (this.gameObject);
				
				EnableAds();
				Advertisement.Initialize (unityAdsAndroid);
				
				InitAdcash();
			}
			else
			{
				// Any later copy, such as one in a reloaded scene, removes itself together with
				// its GameObject.
				Destroy (this.gameObject);
			}
		}
		
		
		
		public void ShowInterstitial(string id)
		{
			// While ads are disabled the call does nothing; no event is raised.
			if (!adsEnabled) return;
			Debug.Log ("ShowInterstitial");
			adcash.ShowInterstitial ();
		}

		public void LoadInterstitial(string id)
		{
			if (!adsEnabled) return;
			Debug.Log ("LoadInterstitial");
			adcash.LoadInterstitial();
		}


		
		/// <summary>
		/// Uses the "rewardedVideoZone" placement when it is ready; otherwise it falls back to the
		/// default placement.
		/// </summary>
		public void ShowVideo()
		{	
				if (Advertisement.IsReady ("rewardedVideoZone"))
				{
					Advertisement.Show ("rewardedVideoZone");
				}
				else
				{
					Advertisement.Show ();
				}
			
			// Raised right after Show is called, whichever placement was used.
			if (OnVideoShow != null) OnVideoShow();
		}
		
	}
}
