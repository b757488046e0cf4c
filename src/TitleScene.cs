/*
 * Controls the title and result menu. On enable, it sets the heading from the mode and the pass
 * flag, updates the score record, and lays out either the result view or the start view, depending
 * on whether Objs[1] is active. The mode buttons set GameCtrl.RiseSpeed and GameManager's mode and
 * pass flags before opening a selection panel or loading the game scene. The menu also runs its
 * own rewarded-ad gold button with a separate daily counter and cooldown. On one channel, Awake
 * credits any purchases still unconsumed. OnDisable leaves Objs[1] active, so a later enable finds
 * it active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TJ.DevKit;
public class TitleScene : SceneCtrl
{
	public static TitleScene instance=null;
	public Text GameTitle;

    public GameObject[] Objs;

    public Sprite[] BgmSprite;
	
    public GameObject ShopBtn;

    public GameObject ShareBtn;

    public GameObject TitleMenu;

    public GameObject TitleScrollRect;
	
    /// <summary>
    /// Static so other scripts can read it; it is recomputed on each enable from Score against
    /// ScoreRecord.
    /// </summary>
    public static bool IsRecordBreaking = false;

    public GameObject TaskPanel;

    public GameObject SignPanel;

    public GameObject TaskBtn;

    public GameObject SignBtn;

    void Awake ()
	{
		// Awake runs before this object's OnEnable, so purchase restore and task refresh finish
		// before the first layout.
		instance = this;
        ResstoryBuyInit();
        ShareBtn.SetActive(false);
        TaskManage.RefreshTask();
    }
    void ResstoryBuyInit(){
        // Only on one channel: every owned purchase is listed and logged. A recognised gold
        // product adds its amount, shows a toast and is then consumed; for example, a pending
        // 210-gold item adds 210. A product named 测试 and unknown names only get logged.
        if(TJApp.channel.Equals("huawei")){
             TJIap.QueryAll(new TJIap.Param()
            .On(TJ.DevKit.EventType.结束,(List<TJIap.Param> list)=>{
                foreach (var o in list)
                {
                    Debug.Log("恢复购买："+o.product.name);
                     if(o.product.name.Equals("测试")){
                      }
                     if(o.product.name.Equals("60金币")){
                        GameManager.Gold+=60;
                            TJSDKBase.Instance.ShowToast("60金币购买成功");
                            TJIap.Consume(o);
                      }
                         if(o.product.name.Equals("90金币")){
                        GameManager.Gold+=90;
                            TJSDKBase.Instance.ShowToast("90金币购买成功");
                            TJIap.Consume(o);
                      }
                         if(o.product.name.Equals("210金币")){
                        GameManager.Gold+=210;
                            TJSDKBase.Instance.ShowToast("210金币购买成功");
                            TJIap.Consume(o);
                      }
                         if(o.product.name.Equals("360金币")){
                        GameManager.Gold+=360;
                            TJSDKBase.Instance.ShowToast("360金币购买成功");
                            TJIap.Consume(o);
                      }
                }
            }));
        }
    }

    public GameObject BtnObj;
    public GameObject PriceObj;
    public Text BtnText;
    bool _own;
    int _id;
    void ShowGoldTip()
    {
    }
    public void CheckBtn(int id)
    {
    }
    public void Select()
    {
    }
	
    public Text WatchAdText;
    public GameObject WatchAdBtn;
    public Text LeftTimeText;
        public void WatchAdBtnClick(){
		// The reward is 10 to 19 gold. The title counter is checked before the ad is requested and
		// again when the reward fires, and it is separate from the skin shop's counter. When no ad
		// is available, nothing happens.
		int addCoin = UnityEngine.Random.Range(10,20);
	  if(GameManager.WatchTitleAdCountEveryDay<=5)
	  {
		    TJAds.ShowReward(new TJAds.Param()
            .On(TJ.DevKit.EventType.发放奖励,()=>{
			if(GameManager.WatchTitleAdCountEveryDay <= 5){
				GameManager.Gold += addCoin;
				GameManager.WatchTitleAdCountEveryDay = GameManager.WatchTitleAdCountEveryDay+1;
				TimeManage.SignTitleNow();
				TimeManage.SetTitleMinuteTargetTime();
                RefeshWatchAdShow();
                // The button state is settled before the toast reports the amount.
                if(GameManager.WatchTitleAdCountEveryDay >= 5)
                {
                   WatchAdBtn.SetActive(false);
                }else{
                    WatchAdBtnShow();
                }
                TJSDKBase.Instance.ShowToast("恭喜您获得"+addCoin+"金币");
			}
		}).On(TJ.DevKit.EventType.没有广告, () => {
                return;
            }));
	  }
	}
    public void WatchAdBtnShow(){
         // As in the skin shop, only one distribution channel ever sees the button.
         if(TJApp.channel.Equals("oppo")){
             WatchAdBtn.gameObject.SetActive(true);
         }else{
             WatchAdBtn.gameObject.SetActive(false);
         }
    }
    public void RefeshWatchAdShow(){
          // This is the same daily reset as the shop, but with the title-specific timer. The label
          // is blanked instead of showing a count.
          if(TimeManage.CheckTitleReceiveEnable()){
                    GameManager.WatchTitleAdCountEveryDay = 0;
          }
        if(GameManager.WatchTitleAdCountEveryDay < 5)
        {
            WatchAdBtnShow();
            
        }else{
            WatchAdBtn.gameObject.SetActive(false);
        }
        WatchAdText.text = "";
    }
    public void CheckEnableWatchAdBtn(){
         // Polled every frame from Update: during the cooldown, with rewards left, the button is
         // disabled and shows the remaining seconds.
         if(TimeManage.TitleLeftTime() > 0 && GameManager.WatchTitleAdCountEveryDay < 5){
                  LeftTimeText.gameObject.SetActive(true);
                  WatchAdBtn.GetComponent<Button>().interactable = false;
                  LeftTimeText.text = "还剩"+TimeManage.TitleLeftTime()+"秒";
         }else{
              WatchAdBtn.GetComponent<Button>().interactable=true;
              LeftTimeText.gameObject.SetActive(false);
         }
    }
    void Update(){
        CheckEnableWatchAdBtn();
    }
    void OnEnable()
    {
        Debug.Log("--cfg:"+TJCfg.adOpen);
        TaskBtn.SetActive(true);
        SignBtn.SetActive(true);
        // Crazy and level modes show game over or next level unlocked, depending on HasPassLevel.
        // Endless mode always shows game over, and challenge mode leaves the heading as it was.
        if (GameManager.CurrentGameMode == GameManager.LevelModeEnum.CrzayMode)
        {
            if (!GameManager.HasPassLevel)
            {
                GameTitle.text = "游戏结束";
            }
            else
            {
                GameTitle.text = "下一关已经解锁";
            }

        }
        if (GameManager.CurrentGameMode == GameManager.LevelModeEnum.LevelMode)
        {
            if (!GameManager.HasPassLevel)
            {
                GameTitle.text = "游戏结束";
            }
            else
            {
                GameTitle.text = "下一关已经解锁";
            }
        }
        if (GameManager.CurrentGameMode == GameManager.LevelModeEnum.EndLessMode)
        {
            GameTitle.text = "游戏结束";
        }
        // IsRecordBreaking is computed before the record is raised; after the update, Score would
        // equal ScoreRecord and the flag would read false.
        if (GameManager.Score > GameManager.ScoreRecord)
        {
            IsRecordBreaking = true;
        }
        else
        {
            IsRecordBreaking = false;
        }
        // The record is only saved while the result view is showing.
        if (Objs[1].activeSelf && GameManager.Score > GameManager.ScoreRecord)
        {
            GameManager.ScoreRecord = GameManager.Score;
        }
        RefeshWatchAdShow();
        // Result view: the menu sits at the origin and the scroll list is shown. A rating prompt
        // appears, plus an interstitial unless ads are turned off.
        if (Objs[1].activeSelf)
        {
            Debug.Log("游戏结束，显示插屏");
            TitleMenu.transform.localPosition = new Vector2(0, 0);
            TitleScrollRect.gameObject.SetActive(true);
            Commit.instance.CommitShow();
            if(!GameManager.IsNoAD()){
                 TJAds.ShowNormal(new TJAds.Param());
            }
            PushIconPanel.Instance.PushClick();
            WXMiniDemo.Instance.ShowIcon();
        }
        // Start view: the menu is offset by 1 in y, and the ad button is hidden, overriding
        // whatever RefeshWatchAdShow just chose.
        if (!Objs[1].activeSelf)
        {
            TitleMenu.transform.localPosition = new Vector2(0, 1f);
            WatchAdBtn.gameObject.SetActive(false);
            TitleScrollRect.gameObject.SetActive(false);
            PushIconPanel.Instance.PushClick();
            WXMiniDemo.Instance.ShowIcon();
        }
        Debug.Log("----TitleScene--------OnEnable--------");
    }

    private void OnDisable()
    {
        // Promotion icons are closed only when leaving the start view; the result view keeps them.
        if (!Objs[1].activeSelf)
        {
            PushIconPanel.Instance.PushIconClose();
            WXMiniDemo.Instance.HideIcon();
        }
        Objs[0].SetActive(false);
        Objs[1].SetActive(true);
    }

    public void EnterTaskPanel(){
        TaskPanel.SetActive(true);
    }
    public void EnterSignPanel(){
        SignPanel.SetActive(true);
    }

    /// <summary>
    /// Does the same as EndLessModeBtnClick.
    /// </summary>
    public void ChangeToGame()
    {
        GameCtrl.RiseSpeed = 2.2f;
        GameManager.HasPassLevel = false;
        GameManager.CurrentGameMode = GameManager.LevelModeEnum.EndLessMode;
        SceneManager.instance.ChangeTo(SceneManager.SceneName.Game);
        TJSDKBase.Instance.AnalyzeEvent("endless_pattern");
    }

    #region 打开皮肤商店
    //打开皮肤商店
    public void OpenSkinShop()
    {
        // Opening the skin shop counts toward the EnterSkinShop task and hides the promotion
        // icons.
        SceneManager.instance.OpenScene(SceneManager.SceneName.SkinShop);
        PlayTask.DoingTask((int)PlayTask.TaskEnum.EnterSkinShop);
        PushIconPanel.Instance.PushIconClose();
        WXMiniDemo.Instance.HideIcon();
    }

    public void OpenExplanation()
    {
        SceneManager.instance.OpenScene(SceneManager.SceneName.Explanation);
        PushIconPanel.Instance.PushIconClose();
        WXMiniDemo.Instance.HideIcon();
        TJSDKBase.Instance.AnalyzeEvent("new_menu");
    }

    public void OpenGoldShop()
    {
        SceneManager.instance.OpenScene(SceneManager.SceneName.GoldShop);
        TJSDKBase.Instance.AnalyzeEvent("shop_menu");
    }

    public void OpenGift()
    {
        SceneManager.instance.OpenScene(SceneManager.SceneName.Gift);
        PushIconPanel.Instance.PushIconClose();
        WXMiniDemo.Instance.HideIcon();
        TJSDKBase.Instance.AnalyzeEvent("gift_menu");
    }
    //背景音乐开关
    public void BgmSwitch()
    {
        // Flips the static music flag; BgmSprite[0] shows on and BgmSprite[1] shows off. BgmBtn is
        // looked up by name on each toggle.
        AudioManager.MusicSwitch = !AudioManager.MusicSwitch;
        if (AudioManager.MusicSwitch)
        {
            transform.Find("BgmBtn").GetComponent<Image>().sprite = BgmSprite[0];
        }
        else
        {
            transform.Find("BgmBtn").GetComponent<Image>().sprite = BgmSprite[1];
        }
        Debug.Log("声音是否打开" + AudioManager.MusicSwitch);
    }
    //分享
    public void ShareGame()
    {
        Debug.Log("开始分享");
        TJSDKBase.Instance.AnalyzeEvent("link_menu");
    }
    #endregion

    #region 进入不同模式
    //无尽模式
    public void EndLessModeBtnClick()
    {
        // Endless is the only mode button that sets the mode and loads the game directly. Level
        // and crazy open a selection panel, and the chosen item then sets the mode.
        GameCtrl.RiseSpeed = 2.2f;
        GameManager.HasPassLevel = false;
        GameManager.CurrentGameMode = GameManager.LevelModeEnum.EndLessMode;
        SceneManager.instance.ChangeTo(SceneManager.SceneName.Game);
        TJSDKBase.Instance.AnalyzeEvent("endless_pattern");
    }
    //关卡模式
    public void LevelModeBtnClick()
    {
        GameCtrl.RiseSpeed = 2.2f;
        GameManager.HasPassLevel = false;
        SceneManager.instance.OpenScene(SceneManager.SceneName.SelectLevelPanel);
        TJSDKBase.Instance.AnalyzeEvent("level_pattern");
    }
    //疯狂模式
    public void CrazyModeBtnClick()
    {
        // Crazy runs at 4.0 against 2.2 for the other modes, so stages scroll nearly twice as
        // fast.
        GameCtrl.RiseSpeed = 4.0f;
        GameManager.HasPassLevel = false;
        SceneManager.instance.OpenScene(SceneManager.SceneName.SelectCrazyPanel);
        TJSDKBase.Instance.AnalyzeEvent("crazy_pattern");
    }
    //挑战模式
    public void ChallengeModeBtnClick()
    {
        // Challenge resets speed, pass and particle flags, progress and the level index, then
        // restores the saved level index before loading the game.
        // HasEnterStageBeginLocalPositionFlag is left true, so Stage's 25-unit progress check,
        // which needs it false, stays off.
        GameCtrl.RiseSpeed = 2.2f;
        GameManager.HasPassLevel = false;
        GameManager.HasPlayParticle = false;
        GameManager.CurrentGameMode = GameManager.LevelModeEnum.ChallengeMode;
        GameManager.LevelProgress = 0.0f;
        MonoSingleMode<RiseProgressControler>.mInstance.SetRiseProgressBeginPosition();
        MonoSingleMode<LevelsConfig>.mInstance.ResetLevelIndex();
        GameManager.CurrentSelectLevelIndex = GameManager.GetCurrentSelectLevelIndexPrefs();
        SceneManager.instance.ChangeTo(SceneManager.SceneName.Game);
        GameManager.HasEnterStageBeginLocalPositionFlag = true;
        GameManager.FirstEnterChallengeLevelFlag = true;
        PlayTask.DoingTask((int)PlayTask.TaskEnum.PlayChallengeModeCountOnce);
        TJSDKBase.Instance.AnalyzeEvent("challenge_pattern");
        // The level name carries the restored index; for example, 4 gives ChallengeLevel4.
        TJSDKBase.Instance.AnalyzeStartLevel("ChallengeLevel"+GameManager.CurrentSelectLevelIndex);
    }
    #endregion

}
