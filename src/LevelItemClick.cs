/*
 * Drives one button in the normal level-select grid. It reads the unlock flag kept by
 * GameManager.GetUnlockLevel for its index, and on click starts a level-mode game at that index if
 * the level is open.
 */
using UnityEngine;
using UnityEngine.UI;
public class LevelItemClick : MonoBehaviour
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
    public void RefeshLevelItemLockState()
    {
        // The string must equal "1" to count as open; anything else shows the locked sprite with
        // child 0 hidden. It runs from both Start and OnEnable, so returning to the grid shows
        // newly unlocked levels.
        if(GameManager.GetUnlockLevel(LevelItemIndex)=="1"){
            GetComponent<Image>().sprite = SelectLevelScene.Instance.UnLockImage;
            transform.GetChild(0).gameObject.SetActive(true);
        }else{
            GetComponent<Image>().sprite = SelectLevelScene.Instance.LockImage;
            transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    public void OnLevelItemClick()
    {
        if (GameManager.GetUnlockLevel(LevelItemIndex) == "1")
        {
            Debug.Log("已解锁关卡");
            // This is the same launch order as the crazy button, but with LevelMode, so Stage
            // unlocks through SetUnlockLevel on completion.
            GameManager.CurrentGameMode = GameManager.LevelModeEnum.LevelMode;
            MonoSingleMode<LevelsConfig>.mInstance.ResetLevelIndex();
            GameManager.CurrentSelectLevelIndex = LevelItemIndex;
            SceneManager.instance.ChangeTo(SceneManager.SceneName.Game);
            Debug.Log("点击了" + LevelItemIndex + "关");
        }
        else {
            Debug.Log("没有解锁关卡");
        }
        // Sent on every click, for example "level5" for index 5.
        TJ.DevKit.TJSDKBase.Instance.AnalyzeEvent("level"+LevelItemIndex);
    }
}
