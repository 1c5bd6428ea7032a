// Stand-in for the EvneTix channel SDK (EvneTix.ChannelSDK.Common): the channel and payment client.
using System;
using UnityEngine;

namespace EvneTix.ChannelSDK.Common
{
    /// <summary>
    /// Takes no payment: a purchase fails at once and no missed order is ever found. The rest logs
    /// what it is asked.
    /// </summary>
    public class ChannelClient
    {
        private int volume = 50;

#pragma warning disable CS0067 // events the stand-in never raises: the game only listens to them
        public event EventHandler<PurchaseResultEventArgs> OnInitializeFailed;
        public event EventHandler<PurchaseResultEventArgs> OnPurchaseSuccess;
        public event EventHandler<PurchaseResultEventArgs> OnResumePurchase;
#pragma warning restore CS0067
        public event EventHandler<PurchaseResultEventArgs> OnPurchaseFailed;

        public void InitStoreClient()
        {
            Debug.Log("Channel client: store initialised");
        }

        public void InitiatePurchase(ProductInfo product)
        {
            Debug.Log("Channel client: purchase " + product.getProductID() + " " + product.getProductName() + " " + product.getProductPrice());
            OnPurchaseFailed?.Invoke(this, new PurchaseResultEventArgs { Message = product.getProductID() + " not paid: no payment is taken here" });
        }

        public void CheckPay()
        {
            Debug.Log("Channel client: check missed orders, none");
        }

        public void OnExit()
        {
            Debug.Log("Channel client: exit dialog");
        }

        public void JumpGameCenter()
        {
            Debug.Log("Channel client: game centre");
        }

        public void ShowTips(string msg)
        {
            Debug.Log("Channel client: tips " + msg);
        }

        public void ShowMsg(string msg)
        {
            Debug.Log("Channel client: message " + msg);
        }

        public void SetToutiaoRegister()
        {
            Debug.Log("Channel client: Toutiao register");
        }

        public void CheckVersionUpdate()
        {
            Debug.Log("Channel client: check version update");
        }

        public void MoreGame()
        {
            Debug.Log("Channel client: more games");
        }

        public int GetGGint()
        {
            return 0;
        }

        public int GetCurrentVolumn()
        {
            return volume;
        }

        public void SetVolumn(string volumn)
        {
            Debug.Log("Channel client: set volume " + volumn);
            int value;
            if (int.TryParse(volumn, out value))
                volume = value;
        }
    }
}
