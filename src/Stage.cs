/*
 * Scrolls one stage segment of the climb downward each frame at GameCtrl.RiseSpeed. It spawns the
 * next segment once it has fallen past Height, and destroys itself 20 units further down. While
 * passing the band between -18 and -20, a segment named Stage36 marks the level passed and, in
 * level or crazy mode, unlocks the next index and ends the run. Segments built before the game
 * starts enable their enemies on GameStartEvent. Every enabled segment destroys itself on
 * GameInitEvent, and only GameCtrl.CurrentStage may spawn a successor.
 */
using UnityEngine;

public class Stage : MonoBehaviour
{

    /// <summary>
    /// BG's local y must fall below -Height before this segment spawns the next one; it is
    /// destroyed below -Height - 20.
    /// </summary>
    public float Height = 0;
    public SpriteRenderer BG;
    public GameObject EnemyGroup;
    public TextMesh StageNum;
    /// <summary>
    /// Set only for segments made after the game started. It pays gold once, when BG drops below
    /// -15.
    /// </summary>
    bool AddGold = false;
    Vector3 StageBeginLocalPosition;
    Vector3 StageEnterGameLocalPosition;

    private void Start()
    {
        // Widens the background on wide screens: an anchor x of 4.5 scales it by 1.25, while any x
        // up to 3.6 keeps a factor of 1.
        DateSetting.SetLocalScaleX(BG.transform, BG.transform.localScale.x*Mathf.Max(1,SceneManager.instance.URAnchor.position.x/3.6f));
        // Segments spawned mid-game advance StageNum and display it, except Stage36, which shows a
        // congratulation text instead. The label is reparented to BG so it scrolls along with it.
        // Each colour channel is a random value from 92 to 224.
        if (GameCtrl.Bo_GameStart)
        {
            AddGold = true;
            GameCtrl.StageNum++;
            if(transform.name == "Stage36(Clone)" || transform.name == "Stage36"){
                StageNum.text = "恭喜过关";
            }else{
                   StageNum.text = GameCtrl.StageNum.ToString();
            }
            
            StageNum.transform.SetParent(BG.transform);
            BG.color = new Color32((byte)Random.Range(92, 225), (byte)Random.Range(92, 225), (byte)Random.Range(92, 225), 255);
        }
        else
        {
            // Segments placed before start are lowered by how far the anchor's y exceeds 6.4; for
            // example, 7.0 lowers BG by 0.6.
            DateSetting.SetLocalPositionY(BG.transform, BG.transform.localPosition.y-Mathf.Max(0,SceneManager.instance.URAnchor.position.y-6.4f));
            GameCtrl.GameStartEvent += GameStart;
        }
    }

    private void OnEnable()
    {
        // Every segment except Stage0 adds one to CrossCount each time it is enabled.
        if (transform.name == "Stage0(Clone)" || transform.name == "Stage0") { }
        else
        {
            GameManager.CrossCount++;
            Debug.Log("CrossCount:" + GameManager.CrossCount);
        }
        StageEnterGameLocalPosition = BG.transform.localPosition;
        StageBeginLocalPosition = this.transform.localPosition;
        Debug.Log(this.transform.name+":"+this.transform.localPosition);
        // OnDisable removes this handler and GameStart, so a disabled segment reacts to neither
        // event.
        GameCtrl.GameInitEvent += Recovery;
    }


    private void OnDisable()
    {
        GameCtrl.GameInitEvent -= Recovery;
        GameCtrl.GameStartEvent -= GameStart;
    }

    private void Update()
    {
        if (!GameCtrl.Bo_GameStart)
            return;
        if (transform.name == "Stage0(Clone)" || transform.name == "Stage0") { }
        else
        {
            if (GameCtrl.CurrentStage == this)
            {
                if (GameManager.CrossCount < 0)
                {
                    GameManager.CrossCount = 0;
                }
                // Only at level index 1, and only while the flag is false: once BG's local y is 25
                // or more from the segment's starting local y, the rise-progress start is
                // recorded, and setting the flag makes this happen once.
                if (LevelsConfig.CurrentLevelIndex == 1)
                {
                    if (Mathf.Abs(BG.transform.localPosition.y - StageBeginLocalPosition.y) >= 25.0f && !GameManager.HasEnterStageBeginLocalPositionFlag)
                    {
                        GameManager.HasEnterStageBeginLocalPositionFlag = true;
                        MonoSingleMode<RiseProgressControler>.mInstance.SetRiseProgressBeginPosition();
                        Debug.Log("开始统计进度");
                    }
                }
            }
        }

        if (AddGold)
        {
            if (BG.transform.localPosition.y < -15)
            {
                Balloon.instance.AddGold();
                AddGold = false;
            }
        }
        // Framerate-independent: at RiseSpeed 2.2, BG falls 2.2 units a second, so a Height of 22
        // is crossed after 10 s.
        BG.transform.Translate(Vector3.down * GameCtrl.RiseSpeed * Time.deltaTime);

        //生成下一关场景
        if (BG.transform.localPosition.y < -Height && GameCtrl.CurrentStage == this)
        {
            //无尽模式
            if (GameManager.CurrentGameMode == GameManager.LevelModeEnum.EndLessMode)
            {
                // Endless mode asks GameCtrl for a random stage id each time this branch runs.
                GameCtrl.instance.CreatStage(GameCtrl.instance.GetRandomStageID());
            }

            //挑战模式
            if (GameManager.CurrentGameMode == GameManager.LevelModeEnum.ChallengeMode)
            {
                // In challenge mode nothing spawns while speed is 0 or less. A GetLevel result of
                // -3 stops the speed and shows the all-cleared panel, -2 only logs, and -1 stops
                // the speed and shows the level-cleared panel. Any other value is created as a
                // stage id.
                if (GameCtrl.instance.GetRiseSpeed() <= 0f)
                {
                    return;
                }
                Debug.Log("处在挑战模式");
                int id = MonoSingleMode<LevelsConfig>.mInstance.GetLevel(GameManager.CurrentSelectLevelIndex);
                if (id == -3 && GameCtrl.instance.GetRiseSpeed() > 0f)
                {
                   GameCtrl.instance.StopGameSpeed();
                   GameScene.instance.ChallengePassAllLevelPanelShow();
                   Debug.Log("挑战模式通过所有关了");
                    return;
                }
                if (id == -2)
                {
                    Debug.Log("挑战模式通过了所有的关卡");
                   return;
                }
                if (id == -1)
                {
                    if(GameCtrl.instance.GetRiseSpeed() > 0f){
                       GameCtrl.instance.StopGameSpeed();
                       GameScene.instance.ChallengePassLevelPanelShow();
                       Debug.Log("挑战模式过关了");
                    }
                }
                else
                {
                    GameCtrl.instance.CreatStage(id);
                }
            }

            //关卡模式
            if (GameManager.CurrentGameMode == GameManager.LevelModeEnum.LevelMode)
            {
                // In level mode, -2 returns at once, which also skips the destroy and Stage36
                // checks below for this frame. -1 only logs, and other values are created as
                // stages.
                int id = MonoSingleMode<LevelsConfig>.mInstance.GetLevel(GameManager.CurrentSelectLevelIndex);
                if (id == -2)
                {
                    Debug.Log("通过了所有的关卡");
                    return;
                }
                if (id == -1)
                {
                    Debug.Log("过关了");
                }
                else
                {
                    GameCtrl.instance.CreatStage(id);
                }

            }
            //疯狂模式
            if (GameManager.CurrentGameMode == GameManager.LevelModeEnum.CrzayMode)
            {
                // In crazy mode, -1 only logs, and every other value is passed to CreatStage.
                int id = MonoSingleMode<LevelsConfig>.mInstance.GetLevel(GameManager.CurrentSelectLevelIndex);
                if (id == -1)
                {
                    Debug.Log("过关了");
                }
                else
                {
                    GameCtrl.instance.CreatStage(id);
                }
            }
        }
        else if (BG.transform.localPosition.y < -Height - 20)
        {
            // Reached only when the spawn branch above is not taken, for example by a segment that
            // is no longer CurrentStage. It removes the segment once it is 20 past -Height.
            Debug.Log("------场景结束-销毁场景----");
            Destroy(this.gameObject);


        }
        // The band between -18 and -20 is crossed in a few frames. Inside it, Stage36 sets
        // HasPassLevel; challenge mode plays the particle effect once per entry. Level or crazy
        // mode unlocks index + 1, stops the game, destroys this segment and calls PassLevel.
        if (BG.transform.localPosition.y < -18)
        {
            if (BG.transform.localPosition.y > -20)
            {
                if (transform.name == "Stage36(Clone)" || transform.name == "Stage36")
                {
                     GameManager.HasPassLevel = true ;
                    if (GameManager.CurrentGameMode == GameManager.LevelModeEnum.ChallengeMode && !GameManager.HasPlayParticle)
                    {
                        Debug.Log("PlayParticlePlay");
                        GameManager.HasPlayParticle = true;
                        MonoSingleMode<ParticleSystemControler>.mInstance.Play();
                    }
                    if (GameManager.CurrentGameMode == GameManager.LevelModeEnum.LevelMode && GameManager.HasPassLevel)
                    {
                        Debug.Log("------场景结束-----");
                        GameManager.SetUnlockLevel(GameManager.CurrentSelectLevelIndex + 1);
                        GameCtrl.Bo_GameStart = false;
                        Destroy(this.gameObject);
                        GameCtrl.instance.PassLevel();
                    }
                    if (GameManager.CurrentGameMode == GameManager.LevelModeEnum.CrzayMode && GameManager.HasPassLevel)
                    {
                        Debug.Log("------场景结束-----");
                        GameManager.SetCrazyUnlockLevel(GameManager.CurrentSelectLevelIndex + 1);
                        GameCtrl.Bo_GameStart = false;
                        Destroy(this.gameObject);
                        GameCtrl.instance.PassLevel();
                    }
                }
                else
                {
                }
            }
        }
        if (transform.name == "Stage36(Clone)" || transform.name == "Stage36")
        {
            if (BG.transform.localPosition.y > -18 || BG.transform.localPosition.y < -20)
            {
                // Clearing the flag outside the band lets the particles play again the next time a
                // Stage36 enters it.
                GameManager.HasPlayParticle = false;
            }
        }
        else{
        }

    }

    /// <summary>
    /// Handler for GameInitEvent, so each enabled segment is removed when the game is
    /// re-initialised.
    /// </summary>
    void Recovery()
    {
        Destroy(this.gameObject);
    }

    void GameStart()
    {
        EnemyGroup.SetActive(true);
    }

}
