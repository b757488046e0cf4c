/*
 * The game panel: it zeroes the score each time it is enabled and opens or closes the two
 * challenge pass panels.
 */
using UnityEngine;

public class GameScene : SceneCtrl
{
    public static GameScene instance;

    public GameObject ChallengePassLevelPanel;
    public GameObject ChallengePassAllLevelPanel;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        GameManager.Score = 0;
    }

    public void ChallengePassLevelPanelShow()
    {
        ChallengePassLevelPanel.SetActive(true);
    }

    public void ChallengePassAllLevelPanelShow()
    {
        ChallengePassAllLevelPanel.SetActive(true);
    }

    /// <summary>
    /// 挑战模式进入下一关
    /// </summary>
    public void ChallengeNextLevelBtnClick()
    {
        MonoSingleMode<LevelsConfig>.mInstance.EnterNextLevel();
        ChallengePassLevelPanel.SetActive(false);
        // Restores the starting rise speed, which GameCtrl.StopGameSpeed may have set to zero; the
        // reset button below does the same.
        GameCtrl.RiseSpeed = 2.2f;
    }

    /// <summary>
    /// 挑战模式通过所有关，从第一关重新开始
    /// </summary>
    public void ChallengeResetLevelBtnClick()
    {
        MonoSingleMode<LevelsConfig>.mInstance.ResetLevel();
        ChallengePassAllLevelPanel.SetActive(false);
        GameCtrl.RiseSpeed = 2.2f;
    }
}
