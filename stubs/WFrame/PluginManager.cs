// Stand-in for the native service bridge (ads, billing, network) that the game reaches through
// WFrame.PlugIn.PluginManager. Ad and store services are not rebuilt: a rewarded ad is never
// shown and answers false, a purchase answers unpaid. Only a test's own call may switch ads or a
// product to granted (a granted ad shows for a second of real time). The network check answers a
// second later from the machine's real state.
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using DG.Tweening;
using UnityEngine;

namespace WFrame.PlugIn
{
    public enum AdType { Banner, Interstitial, Video }

    public class PluginManager
    {
        static PluginManager instance;
        public static PluginManager Instance => instance ?? (instance = new PluginManager());
        static PluginManager() { Engine.OnReset += () => instance = null; }

        bool adsGranted;
        readonly HashSet<string> granted = new HashSet<string>(), bought = new HashSet<string>();
        public event Action<AdType> OnAdsShowHandler;
        public event Action<AdType> OnAdsRemoveHandler;

        /// <summary>Test side only: lets the rewarded ad show and reward.</summary>
        public void GrantAdsForTest() => adsGranted = true;
        /// <summary>Test side only: lets the store grant this product.</summary>
        public void GrantProductForTest(string productId) => granted.Add(productId);

        /// <summary>The check takes a second, as a reachability probe does, then reports the machine's state.</summary>
        public void AddNetworkCheckCallBack(Action<string> callback) =>
            DOTween.Sequence().SetUpdate(true).AppendInterval(1f).AppendCallback(() =>
                callback(NetworkInterface.GetIsNetworkAvailable() ? "network available" : null));

        public void ShowInterstitialRewardAd(Action<bool> callback)
        {
            if (!adsGranted) { callback?.Invoke(false); return; }
            OnAdsShowHandler?.Invoke(AdType.Video);
            DOTween.Sequence().SetUpdate(true).AppendInterval(1f).AppendCallback(() =>
            {
                OnAdsRemoveHandler?.Invoke(AdType.Video);
                callback?.Invoke(true);
            });
        }

        public void Purchase(string productId, Action<string, bool> callback)
        {
            bool ok = granted.Contains(productId);
            if (ok) bought.Add(productId);
            callback?.Invoke(productId, ok);
        }

        /// <summary>Reports each product this store has sold here.</summary>
        public void RestorePurchases(Action<string> onRestored) { foreach (var id in bought) onRestored(id); }
    }
}
