// Stand-in for the Adcash ad service: no network, so a load fails unless a test made ads available.
using System;
using UnityEngine;

namespace AdcashSDK.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Interstitial
    {
        public static bool AdsAvailable; // only tests set it
        bool loaded;

        public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdLeftApplication;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

        public Interstitial(string adUnitId) { }

        // Finishes at the end of the current frame.
        public void LoadAd() => Host.Later(() =>
        {
            loaded = AdsAvailable;
            if (loaded)
                AdLoaded?.Invoke(this, EventArgs.Empty);
            else
                AdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No network" });
        });

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            AdOpened?.Invoke(this, EventArgs.Empty);
            AdClosing?.Invoke(this, EventArgs.Empty);
        }
    }
}
