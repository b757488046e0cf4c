/*
 * Revive countdown panel: a 9.9-second timer drains a fill circle, and when it expires the player
 * goes back to the title unless an ad has been requested. The player can pay 40 gold, watch a
 * rewarded ad, or decline. Reviving clears GameCtrl.Bo_GameRevive, calls GameCtrl.GameInitEvent
 * and closes the panel, while declining or timing out calls GameInitEvent and changes to the Title
 * scene. HasWatchAd links Continue's ad callbacks to TimeOver.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TJ.DevKit;

public class ReviveScene : SceneCtrl
{
    public Text TimeText;
    public Image TimeCircle;
    public GameObject NoObj;
    public GameObject AdReviveBtn;
    /// <summary>
    /// Seconds left; it starts at 9.9 and decreases while positive.
    /// </summary>
    float ReadTime;
    /// <summary>
    /// True while an ad has been requested, which keeps TimeOver from leaving the panel.
    /// </summary>
    bool HasWatchAd;

    private void OnEnable()
    {
        AdReviveBtn.gameObject.SetActive(false);
        ReadTime = 9.9f;
        HasWatchAd = false;
        // Kills any running tween before zeroing the scale, so a scale-up left over from an
        // earlier visit cannot finish on this one.
        NoObj.transform.DOKill();
        NoObj.transform.localScale = Vector3.zero;
        // For two channel strings the ad button follows TJCfg.adOpen; on any other channel it is
        // always shown.
        if (TJApp.channel.Equals("huawei") || TJApp.channel.Equals("vivo"))
        {
            if (TJCfg.adOpen)
            {
                AdReviveBtn.gameObject.SetActive(true);
            }
            else
            {
                AdReviveBtn.gameObject.SetActive(false);
            }
        }
        else
        {
            AdReviveBtn.gameObject.SetActive(true);
        }
    }

    private void Update()
    {
        if (ReadTime > 0)
        {
            ReadTime -= Time.deltaTime;
            TimeCircle.fillAmount = ReadTime / 9.9f;

            // Example: after 2 seconds ReadTime is 7.9 and the fill about 0.8, so NoObj starts its
            // 0.2 s scale-up to 0.01. The zero-scale test keeps the tween from restarting on later
            // frames.
            if (NoObj.transform.localScale.x == 0 && ReadTime < 8)
            {
                NoObj.transform.DOScale(Vector3.one * 0.01f, 0.2f).SetEase(Ease.OutBack);
            }
        }
        else
        {
            // After expiry TimeOver runs on every frame for as long as the panel stays active.
            TimeOver();
        }

        // Shows the truncated value plus one: 9.9 shows 10 and 0.3 shows 1, and a slightly
        // negative value truncates to 0 and also shows 1.
        TimeText.text = ((int) ReadTime + 1).ToString();
    }

    /// <summary>
    /// 花费金币继续游戏
    /// </summary>
    public void UseCoinContinue()
    {
        // Gold is checked and deducted only here, while the analytics event fires whether or not
        // the player could pay.
        if (GameManager.Gold >= 40)
        {
            GameCtrl.Bo_GameRevive = false;
            GameCtrl.GameInitEvent();
            SceneManager.instance.CloseScene(SceneManager.SceneName.Revive);
            GameManager.Gold -= 40;
        }
        else
        {
            TJSDKBase.Instance.ShowToast("金币不足");
        }

        TJSDKBase.Instance.AnalyzeEvent("usecoin_start_again", null);
    }

    public void Continue()
    {
        HasWatchAd = true;
        Debug.Log("游戏结束，看广告可以继续");
        // HasWatchAd ends up equal to IsIncentReady, so with no ad ready the countdown can still
        // send the player to the title.
        if (TJSDKBase.Instance.IsIncentReady())
        {
            HasWatchAd = true;
        }
        else
        {
            HasWatchAd = false;
        }
        // On iOS only the flag and analytics change; on platforms other than iOS and Android the
        // revive is granted without an ad.
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                break;
            case RuntimePlatform.Android:
                TJAds.Param videoPar = new TJAds.Param();
                videoPar.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
                {
                    GameCtrl.Bo_GameRevive = false;
                    GameCtrl.GameInitEvent();
                    SceneManager.instance.CloseScene(SceneManager.SceneName.Revive);
                });
                // The no-ad and close callbacks clear HasWatchAd so that the expired countdown can
                // return to the title.
                videoPar.cbi.Add(TJ.DevKit.EventType.没有广告, () => { HasWatchAd = false; TJSDKBase.Instance.ShowToast("暂无广告，请稍后尝试"); });
                videoPar.cbi.Add(TJ.DevKit.EventType.关闭, () => { HasWatchAd = false; });
                videoPar.extraAd = false;

                TJAds.ShowReward(videoPar);
                break;
            default:
                GameCtrl.Bo_GameRevive = false;
                GameCtrl.GameInitEvent();
                SceneManager.instance.CloseScene(SceneManager.SceneName.Revive);
                break;
        }

        TJSDKBase.Instance.AnalyzeEvent("start_again", null);
    }

    public void No()
    {
        GameCtrl.GameInitEvent();
        SceneManager.instance.ChangeTo(SceneManager.SceneName.Title);
        TJSDKBase.Instance.AnalyzeEvent("start_over", null);
        if (GameManager.CurrentGameMode == GameManager.LevelModeEnum.ChallengeMode)
        {
            TJSDKBase.Instance.AnalyzeFailLevel("ChallengeLevel" + GameManager.CurrentSelectLevelIndex);
        }
    }

    public void TimeOver()
    {
        // While an ad is pending, expiry does nothing and the panel stays open until a callback
        // resolves it.
        if (HasWatchAd)
        {
        }
        else
        {
            GameCtrl.GameInitEvent();
            SceneManager.instance.ChangeTo(SceneManager.SceneName.Title);
            if (GameManager.CurrentGameMode == GameManager.LevelModeEnum.ChallengeMode)
            {
                TJSDKBase.Instance.AnalyzeFailLevel("ChallengeLevel" + GameManager.CurrentSelectLevelIndex);
            }
        }
    }
}
