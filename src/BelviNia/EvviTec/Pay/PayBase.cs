using System;
using UnityEngine;
using VELMENEX.DevKit;

namespace BelviNia.EvviTec.Pay
{
    /// <summary>
    /// Base of the pay plugins on the SDK object. The first time TJDK hands one out it runs
    /// Init(keys) and then OnLoginGame().
    /// </summary>
    public abstract class PayBase : KBI<PayBase>
    {
        public string[] keys;

        protected AndroidJavaObject jo;
        protected string mMoneyAmount;
        protected string mProductName;
        protected string mProduceDesc;
        protected Action<bool> payCallBack;

        public abstract void Init(string[] key);

        public abstract void OnLoginGame();

        public abstract void Pay(string moneyAmount, string productName, string produceDesc, Action<bool> payCallBack);

        protected override void OnInit()
        {
            Init(keys);
            OnLoginGame();
        }

        /// <summary>
        /// The Android side's answer to the last Pay: "success" when paid.
        /// </summary>
        public void OnPayResult(string result)
        {
            Debug.Log("OnPayResult " + result);
            var callBack = payCallBack;
            payCallBack = null;
            if (callBack != null)
            {
                callBack(result == "success");
            }
        }
    }
}
