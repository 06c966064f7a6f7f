// Stand-in for LormeTix.Bridge.BridgeController (the publisher's ad, store and social bridge), written for this project.
using UnityEngine;
using UnityEngine.Events;
namespace LormeTix.Bridge
{
    // Shows no ads and sells nothing: ads and social links report done at once, purchases stay unpaid.
    public class BridgeController
    {
        public static readonly BridgeController instance = new BridgeController();

        public void ShowBannerAd()
        {
            Debug.Log("Bridge: banner ad");
        }

        public void ShowIntersitialAd(bool show, UnityEvent onClosed)
        {
            onClosed?.Invoke();
        }

        public void ShowRewardedAd(UnityEvent onRewarded, UnityEvent onFailed)
        {
            onRewarded?.Invoke();
        }

        public void ShowFacebook(UnityEvent onDone)
        {
            onDone?.Invoke();
        }

        public void ShowInstagram(UnityEvent onDone)
        {
            onDone?.Invoke();
        }

        public void ShareGame(UnityEvent onDone)
        {
            onDone?.Invoke();
        }

        public void RateGame(UnityEvent onDone)
        {
            onDone?.Invoke();
        }

        // No store here: a purchase stays unpaid and nothing is called back.
        public void PurchaseProduct(string productId, UnityStringEvent onPurchased)
        {
        }

        // No store here, so nothing is restored.
        public void RestorePurchase()
        {
            Debug.Log("Bridge: restore purchases");
        }
    }
}
