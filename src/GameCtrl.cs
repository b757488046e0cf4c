using System;
using UnityEngine;

/// <summary>
/// The run, on the game world: its stages rise at RiseSpeed while Bo_GameStart is set.
/// </summary>
public class GameCtrl : MonoBehaviour
{
    public static GameCtrl instance;
    public static float RiseSpeed = 2.2f;
    public static bool Bo_GameStart = false;
    public static bool Bo_GameRevive = false;
    public static int StageNum = 0;
    public static Stage CurrentStage;

    public static Action GameInitEvent;
    public static Action GameStartEvent;
    public static Action GameOverEvent;

    /// <summary>
    /// One per stage id: 0 the start stage, 1-35 the playable ones, 36 the finish.
    /// </summary>
    public GameObject[] StagePrefabs;

    bool HasGameOver;
    bool ReviveMoreHalf;
    bool Revived;
    float ClimbedPart;

    void Awake()
    {
        instance = this;
        GameInitEvent += GameInit;
    }

    void Start()
    {
        GameInit();
    }

    private void OnDestroy()
    {
        GameInitEvent -= GameInit;
    }

    void Update()
    {
        if (!Bo_GameStart)
            return;
        // Score is the height climbed in whole units; the remainder is kept for the next frame.
        ClimbedPart += RiseSpeed * Time.deltaTime;
        GameManager.Score += (int)ClimbedPart;
        ClimbedPart -= (int)ClimbedPart;
    }

    void GameInit()
    {
        // A game over followed by a continue from the revive screen.
        Revived = HasGameOver && !Bo_GameRevive;
        HasGameOver = false;
        Bo_GameStart = false;
        StageNum = 0;
        CreatStage(0);
    }

    //点击开始游戏
    public void GameStart()
    {
        Bo_GameStart = true;
        if (Revived && GameManager.CurrentGameMode == GameManager.LevelModeEnum.ChallengeMode)
        {
            if (ReviveMoreHalf)
                MonoSingleMode<RiseProgressControler>.mInstance.ReviveReSetMoreHalfPositionProgress();
            else
                MonoSingleMode<RiseProgressControler>.mInstance.ReviveReSetLessHalfPositionProgress();
        }
        Revived = false;
        if (GameStartEvent != null)
            GameStartEvent();
    }

    public void CreatStage(int id)
    {
        CurrentStage = Instantiate(StagePrefabs[id], transform).GetComponent<Stage>();
    }

    public int GetRandomStageID()
    {
        return UnityEngine.Random.Range(1, 36);
    }

    public float GetRiseSpeed()
    {
        return RiseSpeed;
    }

    public void StopGameSpeed()
    {
        RiseSpeed = 0;
    }

    /// <summary>
    /// A level or crazy level passed: the world is reset and the title comes back.
    /// </summary>
    public void PassLevel()
    {
        GameInitEvent();
        SceneManager.instance.ChangeTo(SceneManager.SceneName.Title);
    }

    /// <summary>
    /// The balloon was hit: the run stops and the revive screen opens.
    /// </summary>
    public void GameOver()
    {
        Bo_GameStart = false;
        Bo_GameRevive = true;
        HasGameOver = true;
        ReviveMoreHalf = -CurrentStage.BG.transform.localPosition.y > CurrentStage.Height / 2;
        if (GameOverEvent != null)
            GameOverEvent();
        SceneManager.instance.OpenScene(SceneManager.SceneName.Revive);
    }
}
