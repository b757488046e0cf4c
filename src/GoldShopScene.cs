/*
 * Gold shop panel that sells gold packs and ad removal through TJIap purchases, and sizes its
 * background depending on whether the ad-removal offer is shown. Each Buy method fills in a
 * product, registers a callback that grants the reward and another that shows a failure toast,
 * then starts the purchase. Gold is added only inside those callbacks. The 1.00-priced pack is
 * limited by whether the GoldShopBuy1 PlayerPrefs key exists. On one channel string the larger
 * packs also remove ads and switch to the same compact layout that BuyRemoveAd uses.
 */
using UnityEngine;
using UnityEngine.UI;
using TJ.DevKit;

public class GoldShopScene : SceneCtrl
{
    /// <summary>
    /// Shows 0/1 or 1/1 for the 1.00 pack, based only on whether the GoldShopBuy1 key exists.
    /// </summary>
    public Text LimitText;
    public Image bg;
    /// <summary>
    /// Ad-removal offer. OnEnable and the ad-removing callbacks hide it, and ShowRomaveAdGo hides
    /// it for one channel string.
    /// </summary>
    public GameObject romaveAdGo;

    /// <summary>
    /// Hides the offer on one channel string and shows it on every other one; OnEnable calls this
    /// only while ads are open and not removed.
    /// </summary>
    public void ShowRomaveAdGo()
    {
        if (TJApp.channel.Equals("huawei"))
        {
            romaveAdGo.SetActive(false);
        }
        else
        {
            romaveAdGo.SetActive(true);
        }
    }

    private void OnEnable()
    {
        // HasKey, not the stored value, drives the count, so even though Buy1 stores 0 the text
        // reads 1/1 after a purchase.
        LimitText.text = string.Format("每日限购{0}/1", PlayerPrefs.HasKey("GoldShopBuy1") ? 1 : 0);
        // With ads active the background is 8.2 tall and shifted down 0.7 to make room for the
        // offer; otherwise it is 6.8 tall at the origin, the layout the purchase callbacks reuse
        // after removing ads.
        if (TJCfg.adOpen && !GameManager.IsNoAD())
        {
            bg.rectTransform.localPosition = new Vector3(0, -0.7f, 0);
            bg.rectTransform.sizeDelta = new Vector2(5.87f, 8.2f);

            ShowRomaveAdGo();
        }
        else
        {
            bg.rectTransform.localPosition = Vector3.zero;
            bg.rectTransform.sizeDelta = new Vector2(5.87f, 6.8f);
            romaveAdGo.SetActive(false);
        }
    }

    public void Buy1()
    {
        // Once the key exists the button does nothing, not even a toast.
        if (PlayerPrefs.HasKey("GoldShopBuy1"))
        {
            return;
        }

        TJIap.Param iap = new TJIap.Param();
        iap.product.name = "60金币";
        iap.product.price = 1.00f;
        iap.product.description = "60金币";
        // Runs only on the grant event. The key is written first so that the limit text recomputed
        // right after reads 1/1, and then 60 gold is added.
        iap.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
        {
            PlayerPrefs.SetInt("GoldShopBuy1", 0);
            LimitText.text = string.Format("每日限购{0}/1", PlayerPrefs.HasKey("GoldShopBuy1") ? 1 : 0);
            GameManager.Gold += 60;
            TJSDKBase.Instance.ShowToast("60金币购买成功");
        });
        iap.cbi.Add(TJ.DevKit.EventType.不发奖励, () => { TJSDKBase.Instance.ShowToast("60金币购买失败"); });
        TJIap.Purchase(iap);
    }

    public void Buy6()
    {
        TJIap.Param iap = new TJIap.Param();
        iap.product.name = "90金币";
        iap.product.price = 6.00f;
        iap.product.description = "90金币";
        // Adds 90 gold. On the matching channel with ads open it also removes ads, applies the
        // compact layout, hides the offer and removes the banner.
        iap.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
        {
            GameManager.Gold += 90;

            TJSDKBase.Instance.ShowToast("90金币购买成功");
            if (TJApp.channel.Equals("huawei"))
            {
                if (TJCfg.adOpen)
                {
                    GameManager.RemoveAD();

                    bg.rectTransform.localPosition = Vector3.zero;
                    bg.rectTransform.sizeDelta = new Vector2(5.87f, 6.8f);
                    romaveAdGo.SetActive(false);
                    TJAds.RemoveBanner(new TJAds.Param());
                    TJSDKBase.Instance.ShowToast("90金币购买成功,进入vip纯净版");
                }
                else
                {
                    TJSDKBase.Instance.ShowToast("90金币购买成功");
                }
            }
            else
            {
                TJSDKBase.Instance.ShowToast("90金币购买成功");
            }
        });
        iap.cbi.Add(TJ.DevKit.EventType.不发奖励, () => { TJSDKBase.Instance.ShowToast("90金币购买失败"); });
        TJIap.Purchase(iap);
    }

    public void Buy12()
    {
        TJIap.Param iap = new TJIap.Param();
        iap.product.name = "210金币";
        iap.product.price = 12.00f;
        iap.product.description = "210金币";
        // Adds 210 gold, with the same channel handling as Buy6.
        iap.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
        {
            GameManager.Gold += 210;
            if (TJApp.channel.Equals("huawei"))
            {
                if (TJCfg.adOpen)
                {
                    GameManager.RemoveAD();
                    bg.rectTransform.localPosition = Vector3.zero;
                    bg.rectTransform.sizeDelta = new Vector2(5.87f, 6.8f);
                    romaveAdGo.SetActive(false);
                    TJAds.RemoveBanner(new TJAds.Param());
                    TJSDKBase.Instance.ShowToast("210金币购买成功,进入vip纯净版");
                }
                else
                {
                    TJSDKBase.Instance.ShowToast("210金币购买成功");
                }
            }
            else
            {
                TJSDKBase.Instance.ShowToast("210金币购买成功");
            }
        });
        iap.cbi.Add(TJ.DevKit.EventType.不发奖励, () => { TJSDKBase.Instance.ShowToast("210金币购买失败"); });
        TJIap.Purchase(iap);
    }

    public void Buy18()
    {
        TJIap.Param iap = new TJIap.Param();
        iap.product.name = "360金币";
        iap.product.price = 18.00f;
        iap.product.description = "360金币";
        // Adds 360 gold, with the same channel handling as Buy6.
        iap.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
        {
            GameManager.Gold += 360;

            TJSDKBase.Instance.ShowToast("360金币购买成功");
            if (TJApp.channel.Equals("huawei"))
            {
                if (TJCfg.adOpen)
                {
                    GameManager.RemoveAD();

                    bg.rectTransform.localPosition = Vector3.zero;
                    bg.rectTransform.sizeDelta = new Vector2(5.87f, 6.8f);
                    romaveAdGo.SetActive(false);
                    TJAds.RemoveBanner(new TJAds.Param());
                    TJSDKBase.Instance.ShowToast("360金币购买成功,进入vip纯净版");
                }
                else
                {
                    TJSDKBase.Instance.ShowToast("360金币购买成功");
                }
            }
            else
            {
                TJSDKBase.Instance.ShowToast("360金币购买成功");
            }
        });
        iap.cbi.Add(TJ.DevKit.EventType.不发奖励, () => { TJSDKBase.Instance.ShowToast("360金币购买失败"); });
        TJIap.Purchase(iap);
    }


    public void BuyRemoveAd()
    {
        TJIap.Param iap = new TJIap.Param();
        iap.product.name = "移除广告";
        iap.product.price = 3.00f;
        iap.product.description = "移除广告";
        // On success, ads are removed on every channel, and the background collapses to the
        // compact layout with the offer hidden and the banner removed.
        iap.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
        {
            GameManager.RemoveAD();
            TJSDKBase.Instance.ShowToast("购买成功");
            bg.rectTransform.localPosition = Vector3.zero;
            bg.rectTransform.sizeDelta = new Vector2(5.87f, 6.8f);
            romaveAdGo.SetActive(false);
            TJAds.RemoveBanner(new TJAds.Param());
        });
        // A failure only shows a toast and leaves the layout and gold untouched.
        iap.cbi.Add(TJ.DevKit.EventType.不发奖励, () => { TJSDKBase.Instance.ShowToast("购买失败"); });
        TJIap.Purchase(iap);
    }

    public void Close()
    {
        SceneManager.instance.CloseScene(SceneManager.SceneName.GoldShop);
    }
}
