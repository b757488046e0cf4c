/*
 * Runs the balloon skin shop panel. CheckBtn records which skin is shown and whether the player
 * owns it; Select then either equips that skin or buys it for 60 gold, and refreshes the button
 * afterwards. _id and _own are shared between these two methods, so CheckBtn must run before
 * Select acts on the right skin. The panel also has a rewarded-ad gold button limited to five
 * rewards a day. TimeManage resets its daily counter, and Update redraws the cooldown text every
 * frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TJ.DevKit;
public class SkinShopScene : SceneCtrl {
	public static SkinShopScene instance;
	public GameObject BtnObj;
    public GameObject PriceObj;
    public Text BtnText;

    bool _own;
    int _id;
    public GameObject WatchAdBtn;
    public Text WatchAdText;
    public Text LeftTimeText;
    public override void OpenScene()
    {
        // Killing running tweens first makes repeated opens restart the fade from 0.
        // SetUpdate(true) lets DOTween fade in over 0.2 s after a 0.1 s delay even while the time
        // scale is 0.
        CG.DOKill();

        CG.alpha = 0.0f;
        gameObject.SetActive(true);
        CG.DOFade(1.0f, 0.2f).SetUpdate(true).SetEase(Ease.Linear).SetDelay(0.1f);
    }
    void Awake()
    {
        instance = this;
    }
    void OnEnable()
    {
        BtnObj.SetActive(false);
        RefeshWatchAdShow();
        UIBalloonSkin.Check();
        TJAds.ShowNormal(new TJAds.Param());
    }
    void ShowGoldTip()
    {
        // Starts no second pulse while one is running, so the 1.15 scale cannot stack. Four yoyo
        // loops end back at the starting size.
        if (!DOTween.IsTweening(PriceObj.transform))
            PriceObj.transform.DOScale(PriceObj.transform.localScale * 1.15f, 0.12f).SetLoops(4, LoopType.Yoyo);
    }
    public void CheckBtn(int id)
    {
        _id = id;
        // Ownership is just whether the key BalloonSkin+id exists; the stored int is never read.
        _own = PlayerPrefs.HasKey("BalloonSkin" + id);
        BtnText.text = _own ? "选择" : "购买";
        PriceObj.SetActive(!_own);
        Debug.Log("GameManager.BalloonSkinID" + GameManager.BalloonSkinID);
        Debug.Log("id" + id);
        // The action button hides when the skin shown is the one already equipped.
        BtnObj.SetActive(!(GameManager.BalloonSkinID == id));
    }
    public void Select()
    {
        if (_own)
            GameManager.BalloonSkinID = _id;
        else
        {
            // The price is fixed at 60. For example, 75 gold leaves 15, writes the ownership key
            // and equips the skin. With less than 60, the price pulses and the gold shop opens
            // instead.
            if (GameManager.Gold >= 60)
            {
                GameManager.Gold -= 60;
                PlayerPrefs.SetInt("BalloonSkin" + _id, 0);
                GameManager.BalloonSkinID = _id;
                UIBalloonSkin.Check();
                PlayTask.DoingTask((int)PlayTask.TaskEnum.UnLockSkinOnce);
                // An exception in the title-item refresh is only logged, so CheckBtn below still
                // runs.
                try{
                if(UIBalloonSkinTitleItem.CheckBalloonSkinTitleItem != null){
                   UIBalloonSkinTitleItem.CheckBalloonSkinTitleItem();
                   Debug.Log("刷新了气球");
                }
                }catch{
                 Debug.Log("刷新出现了异常");
                }
            }
            else
            {
                ShowGoldTip();
                SceneManager.instance.OpenScene(SceneManager.SceneName.GoldShop);
            }
        }
        // Runs on every path, so the text, price and visibility reflect the new ownership or
        // equip.
        CheckBtn(_id);
    }
    public void Close()
    {
        SceneManager.instance.CloseScene(SceneManager.SceneName.SkinShop);
    }
    public void WatchAdBtnClick(){
		// Int Random.Range excludes the upper bound, so the reward is 10 to 19 gold.
		int addCoin = UnityEngine.Random.Range(10,20);
		    TJAds.ShowReward(new TJAds.Param()
            .On(TJ.DevKit.EventType.发放奖励,()=>{
			// The count is checked only when the reward event fires, not before the ad is shown.
			if(GameManager.WatchAdCountEveryDay <= 5){
				GameManager.Gold += addCoin;
				TJSDKBase.Instance.ShowToast("恭喜获得"+addCoin+"金币");
				GameManager.WatchAdCountEveryDay = GameManager.WatchAdCountEveryDay+1;
				TimeManage.SignNow();
				TimeManage.SetMinuteTargetTime();
                RefeshWatchAdShow();
                // Once the count reaches 5 the button hides; below that, WatchAdBtnShow decides by
                // channel.
                if(GameManager.WatchAdCountEveryDay >= 5)
                {
                   WatchAdBtn.SetActive(false);
                }else{
                    WatchAdBtnShow();
                }
			}
		}).On(TJ.DevKit.EventType.没有广告, () => {
                TJSDKBase.Instance.ShowToast("暂无广告，请稍后尝试");
            }));
	}
    public void WatchAdBtnShow(){
         // The button can only appear on one distribution channel; on every other channel it stays
         // hidden.
         if(TJApp.channel.Equals("oppo")){
             WatchAdBtn.SetActive(true);
         }else{
             WatchAdBtn.SetActive(false);
         }
    }
    public void RefeshWatchAdShow(){
          // When TimeManage reports that the receive window is open again, the daily count
          // restarts at 0. This happens before visibility is chosen and before the "(n/5)" label
          // is written.
          if(TimeManage.CheckReceiveEnable()){
                    GameManager.WatchAdCountEveryDay = 0;
          }
        if(GameManager.WatchAdCountEveryDay < 5)
        {
            WatchAdBtnShow();
        }else{
            WatchAdBtn.SetActive(false);
        }
        WatchAdText.text = "看广告获得金币("+GameManager.WatchAdCountEveryDay.ToString()+"/5)";
    }
    public void CheckEnableWatchAdBtn(){
         // Polled every frame from Update. While a cooldown remains and rewards are left, the
         // button is not clickable and shows a seconds countdown.
         if(TimeManage.LeftTime() > 0 && GameManager.WatchAdCountEveryDay < 5){
                  LeftTimeText.gameObject.SetActive(true);
                  WatchAdBtn.GetComponent<Button>().interactable = false;
                  LeftTimeText.text = "还剩"+TimeManage.LeftTime()+"秒";
         }else{
              WatchAdBtn.GetComponent<Button>().interactable=true;
              LeftTimeText.gameObject.SetActive(false);
         }
    }
    void Update(){
        CheckEnableWatchAdBtn();
    }
}
