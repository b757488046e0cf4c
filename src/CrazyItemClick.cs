/*
 * Drives one button in the crazy-mode level grid. The button's sprite and first child show the
 * saved unlock flag for LevelItemIndex. A click starts a crazy-mode game at that index, but only
 * if the flag is set.
 */
using UnityEngine;
using UnityEngine.UI;
public class CrazyItemClick : MonoBehaviour
{
    public Text LevelItemNameText;
    public int LevelItemIndex;
    // Use this for initialization
    void Start()
    {
        RefeshLevelItemLockState();
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnEnable()
    {
        RefeshLevelItemLockState();
    }
    public void SetLevelItemName(int name)
    {
        LevelItemNameText.text = name.ToString();
    }
    /// <summary>
    /// Only the exact stored string "1" counts as unlocked. Any other value shows the lock sprite
    /// and hides child 0. Start and OnEnable both call this, so the button is refreshed whenever
    /// the grid is shown again.
    /// </summary>
    public void RefeshLevelItemLockState()
    {
        if(GameManager.GetCrazyUnlockLevel(LevelItemIndex)=="1"){
            GetComponent<Image>().sprite = SelectCrazyScene.Instance.UnLockImage;
            transform.GetChild(0).gameObject.SetActive(true);
        }else{
            GetComponent<Image>().sprite = SelectCrazyScene.Instance.LockImage;
            transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    public void OnLevelItemClick()
    {
        // Mode, reset level index and selected index are all set before ChangeTo loads the game
        // scene.
        if (GameManager.GetCrazyUnlockLevel(LevelItemIndex) == "1")
        {
            Debug.Log("已解锁关卡");
            GameManager.CurrentGameMode = GameManager.LevelModeEnum.CrzayMode;
            MonoSingleMode<LevelsConfig>.mInstance.ResetLevelIndex();
            GameManager.CurrentSelectLevelIndex = LevelItemIndex;
            SceneManager.instance.ChangeTo(SceneManager.SceneName.Game);
            Debug.Log("点击了" + LevelItemIndex + "关");
        }
        else {
            Debug.Log("没有解锁关卡");
        }
        // The analytics event is sent for locked and unlocked clicks alike; for example, index 3
        // sends crazy_level3.
        TJ.DevKit.TJSDKBase.Instance.AnalyzeEvent("crazy_level"+LevelItemIndex);
    }
}
