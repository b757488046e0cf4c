/*
 * Forwards login and payment requests to the current Android activity through Unity's Java
 * interop, so Init must run before OnLoginGame or Pay.
 */
using System;
using UnityEngine;

namespace BelviNia.EvviTec.Pay
{
    public class CoolpayPay : PayBase
    {
        public override void Init(string[] key)
        {
            using (var UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                jo = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }
            // Registers the callback target before init, so results arrive at OnPayResult on the
            // TJSDK object.
            jo.Call("setCallBack", "TJSDK", "OnPayResult");
            // key needs at least three entries, and the third must parse as an int.
            jo.Call("init", key[0], key[1], int.Parse(key[2]));
        }



        public override void OnLoginGame()
        {
            jo.Call("login");
        }

        public override void Pay(string moneyAmount, string productName, string produceDesc, Action<bool> payCallBack)
        {
            mMoneyAmount = moneyAmount;
            mProductName = productName;
            mProduceDesc = produceDesc;

            // Scales to hundredths and truncates, e.g. "1.5" gives "150".
            jo.Call("pay", ((int)(float.Parse(moneyAmount) * 100)).ToString(), productName, produceDesc);
            this.payCallBack = payCallBack;
        }
        public class Direction
        {
            public const string landscape = "0";
            public const string portrait = "1";
        }

    }
}
