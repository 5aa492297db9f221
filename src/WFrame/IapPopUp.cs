using System;
using UnityEngine;
using WFrame.PlugIn;

namespace WFrame
{
    /// <summary>
    /// The shop popup: a buy button for the product its shop type names, and a video button that
    /// unlocks one item when a rewarded ad was watched.
    /// </summary>
    public class IapPopUp : BasePopUp
    {
        public enum IapShopType
        {
            Full_Decora
        }

        public IapShopType shopType = IapShopType.Full_Decora;
        public GameObject videoButton;

        private Action m_videoCallback;

        public void SetVideoUnlockCallback(string id, Action callback)
        {
            m_videoCallback = callback;
            videoButton.SetActive(!string.IsNullOrEmpty(id));
        }

        public void OnClickBuy()
        {
            UnlockManager.instance.Purchase(UnlockManager.full_version, (ok) =>
            {
                if (ok) Close();
            });
        }

        public void OnClickVideo()
        {
            PluginManager.Instance.ShowInterstitialRewardAd((flag) =>
            {
                if (flag)
                {
                    if (m_videoCallback != null) m_videoCallback();
                    Close();
                }
            });
        }
    }
}
