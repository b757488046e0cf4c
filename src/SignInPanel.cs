/*
 * Seven-day sign-in panel for coin rewards. OnEnable loads the saved day count and last sign-in
 * time, then marks each of the children "1" to "7" as signed, signable or locked from SignDay % 7.
 * A sign-in, plain or through a rewarded ad, passes the incremented count to a callback that
 * grants coins for that day and updates the slot. It then saves the time and count to PlayerPrefs.
 * The ad path grants the day's coins a second time through ADExtra.
 */
using DG.Tweening;
using System;
using System.Text;
using TJSDK;
using UnityEngine;
using UnityEngine.UI;
using TJ.DevKit;

public class SignInPanel : MonoBehaviour
{
    private GameObject[] signRoot;
    private bool signState;
    private static int SignDay;

    /// <summary>
    /// DateTime ticks of the last sign-in; 0 means no sign-in has been recorded.
    /// </summary>
    private static long lastSignTime;

    private static long GameFirstTime;
    private CanvasGroup CG;

    private Transform Tran_Board;

    private Button Open, BtnAD;

    /// <summary>
    /// Static fields are shared by every panel, so the static helpers can check sign-in state
    /// without an instance.
    /// </summary>
    private static Action ic, ie;
    private GameObject activeRoot;

    private bool LastBtnADShowState;

    private int lastIndex;
    private GameObject lastRoot;
    private GameObject coinFactory;

    private enum DayState
    {
        signed, // 已签
        canSign, // 可签
        canNotSign, // 不可签
    }

    void OnEnable()
    {
        InitSignData();
        CG = gameObject.FindChild<CanvasGroup>("CG");
        Tran_Board = gameObject.FindChild<Transform>("BG");
        Tran_Board.localScale = Vector3.zero;
        CG.DOKill();
        CG.alpha = 0;
        // Both tweens use SetUpdate(true), so they run even when Time.timeScale is 0.
        CG.DOFade(1, 0.2F).SetEase(Ease.Linear).SetUpdate(true);
        Tran_Board.DOScale(0.85f, 0.2F).SetEase(Ease.OutBack).SetUpdate(true);
        Open = gameObject.FindChild<Button>("Open");
        BtnAD = gameObject.FindChild<Button>("BtnAD");
        signRoot = new GameObject[7];
        signState = CheckTodaySignInState();
        Open.gameObject.SetActive(!signState);
        for (int i = 0; i < signRoot.Length; i++)
        {
            signRoot[i] = gameObject.FindChild((i + 1).ToString());
            var day = signRoot[i];
            // Slot i is child i + 1, and only the slot in canSign state becomes activeRoot for
            // SignIn.
            var currentState = CheckDayState(i);

            day.FindChild("HasGet").SetActive(currentState == DayState.signed);

            if (currentState == DayState.canSign)
            {
                activeRoot = day;
            }
            day.FindChild("Get").SetActive(currentState == DayState.canSign);
        }

        // On the channels named in this condition, the ad button also needs TJCfg.adOpen.
        // Elsewhere it shows whenever today is unsigned.
        if (TJApp.channel.Equals("huawei") || TJApp.channel.Equals("vivo"))
        {
            if (TJCfg.adOpen)
            {
                BtnAD.gameObject.SetActive(!signState);
            }
            else
            {
                BtnAD.gameObject.SetActive(false);
            }
        }
        else
        {
            BtnAD.gameObject.SetActive(!signState);
        }
    }

    private void OnDisable()
    {
        LastBtnADShowState = BtnAD.gameObject.activeSelf;
    }

    public void CloseSign()
    {
        CG.DOKill();
        CG.DOFade(0, 0.2F).SetEase(Ease.InBack).SetUpdate(true);
        Tran_Board.DOScale(Vector3.zero, 0.2F).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }

    public void SignIn()
    {
        Event("Ptsd");
        Sign(activeRoot);
        bool btnADSHow = false;
        if (TJApp.channel.Equals("vivo"))
        {
            btnADSHow = TJCfg.adOpen;
        }
        else
        {
            btnADSHow = TJAds.RewardReady();
        }

        if (TJApp.channel.Equals("4399") || TJApp.channel.Equals("43992"))
        {
            btnADSHow = true;
        }
        // Hidden after any sign-in. OnEnable keeps it hidden for the rest of the day because today
        // then counts as signed.
        BtnAD.gameObject.SetActive(false);
    }

    public void ShowAD()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                break;
            case RuntimePlatform.Android:
                Event("Sbqd");
                var param = new TJAds.Param();
                // On reward, the normal sign-in runs and then ADExtra adds the same day's coins
                // again, doubling the payout.
                param.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
                {
                    SignIn();
                    ADExtra();
                    BtnAD.gameObject.SetActive(false);
                });
                param.extraAd = false;
                param.cbi.Add(TJ.DevKit.EventType.不发奖励, () => { Debug.Log("没有广告"); });
                param.cbi.Add(TJ.DevKit.EventType.没有广告, () =>
                {
                    Debug.Log("没有广告");
                    //无广告Toast提示
                    TJSDKBase.Instance.ShowToast("暂无广告");
                });
                TJAds.ShowReward(param);
                break;
            default:
                SignIn();
                ADExtra();
                BtnAD.gameObject.SetActive(false);
                break;
        }
    }

    private void ADExtra()
    {
        // lastIndex is set inside the Sign callback, so this must run after SignIn to reuse that
        // day's reward.
        AddCoin(GetRewardInfoByDay(lastIndex));
    }

    void Sign(GameObject root)
    {
        lastRoot = root;
        Open.gameObject.SetActive(false);
        SignIn(days =>
        {
            // The count was already incremented, so the first slot maps to index 1 (30 coins) and
            // the seventh to 7 % 7 = 0 (200 coins).
            var index = days % 7;
            lastIndex = index;
            coinFactory = root.FindChild("CoinFactory");
            AddCoin(GetRewardInfoByDay(index));
            if (index == 0)
            {
                index = 7;
            }
            root.FindChild("HasGet").SetActive(true);
            root.FindChild("Get").SetActive(false);
        });
    }

    private DayState CheckDayState(int index)
    {
        if (!CheckTodaySignInState())
        {
            // Example: SignDay 3 and not yet signed today make slots 0 to 2 signed, slot 3
            // signable and slots 4 to 6 locked. At SignDay 7 the cycle restarts with slot 0
            // signable.
            if (index == SignDay % 7)
            {
                return DayState.canSign;
            }
            if (index < SignDay % 7)
            {
                return DayState.signed;
            }
            else
            {
                return DayState.canNotSign;
            }
        }
        else
        {
            if (index < SignDay % 7)
            {
                return DayState.signed;
            }
            return DayState.canNotSign;
        }
    }

    private int GetToDay()
    {
        int today = SignDay % 7;
        if (CheckTodaySignInState()) return today;
        // Example: SignDay 3 gives 3 if today is signed and 4 if not.
        return today + 1;
    }

    public static void InitSignData()
    {
        SignDay = PlayerPrefs.GetInt("SignDay");
        // If the stored text doesn't parse, TryParse sets lastSignTime to 0, which
        // CheckTodaySignInState reads as never signed.
        long.TryParse(PlayerPrefs.GetString("lastSignTime"), out lastSignTime);
    }

    public static bool CheckTodaySignInState()
    {
        if (lastSignTime == 0)
        {
            return false;
        }

        var lastSignDate = new DateTime(lastSignTime);

        if (DateTime.Now.Date == lastSignDate.Date)
        {
            return true;
        }
        return false;
    }

    public void SignIn(Action<int> callBack)
    {
        SignDay += 1;
        // The callback sees the new count, and the time and count are saved only after it returns.
        callBack(SignDay);
        lastSignTime = DateTime.Now.Ticks;
        PlayerPrefs.SetString("lastSignTime", lastSignTime.ToString());
        PlayerPrefs.SetInt("SignDay", SignDay);
        PlayTask.DoingTask((int)PlayTask.TaskEnum.SignIn);
    }

    private void AddCoin(int coinCount)
    {

        GameManager.Gold += coinCount;
    }

    public void Event(string s)
    {

        TJGsa.Event(new TJGsa.Param
        {
            id = s
        });

    }

    public int GetRewardInfoByDay(int index)
    {
        // Index is the day count modulo 7, so 0 stands for the seventh day. Any other value gives
        // 0 coins.
        switch (index)
        {
            case 1: //第一天
                return 30;
            case 2: //第二天
                return 50;
            case 3: //第三天 
                return 70;
            case 4:
                return 100;
            case 5:
                return 130;
            case 6:
                return 160;
            case 0:
                return 200;
        }
        return 0;
    }
}
