/*
 * Holds a fixed table of challenge levels, each a row of four scene numbers, and hands them out
 * one at a time through GetLevel for the row the caller selects. CurrentLevelIndex is the shared
 * cursor into that row: GetLevel reads under it and advances it, and the reset and next-level
 * methods set it back to 0. Those methods also clear
 * GameManager.HasEnterStageBeginLocalPositionFlag, which stops RiseProgressControler's rise. They
 * report level changes through TJSDKBase analytics and persist the selection through GameManager.
 */
using UnityEngine;
using TJSDK;
using TJ.DevKit;

public class LevelsConfig : MonoSingleMode<LevelsConfig>
{
    /// <summary>
    /// Forty-five rows, one per challenge level, four entries each, and every row ends with 36. The
    /// trailing comment gives the 1-based level number, so row 0 is level 1.
    /// </summary>
    private int[][] Level = new int[][]
    {
        new int[4] { 32,17,27,36 },//1
        new int[4] { 1,2,3,36 },//2
        new int[4] { 17,13,28,36 },//3
        new int[4] { 27,1,2,36 },//4
        new int[4] { 3,32,11,36 },//5
        new int[4] { 13,28,22,36 },//6
        new int[4] { 17,2,25,36 },//7
        new int[4] { 11,27,10,36 },//8
        new int[4] { 1,22,19,36 },//9
        new int[4] { 2,10,25,36 },//10
        new int[4] { 23,22,11,36 },//11
        new int[4] { 24,17,25,36 },//12
        new int[4] { 26,10,1,36 },//13
        new int[4] { 22,14,28,36 },//14
        new int[4] { 24,19,23,36 },//15
        new int[4] { 33,26,25,36 },//16
        new int[4] { 10,34,26,36 },//17
        new int[4] { 11,14,35,36 },//18
        new int[4] { 28,5,23,36 },//19
        new int[4] { 25,33,34,36 },//20
        new int[4] { 29,5,22,36 },//21
        new int[4] { 35,30,26,36 },//22
        new int[4] { 14,33,7,36 },//23
        new int[4] { 21,34,23,36 },//24
        new int[4] { 30,29,11,36 },//25
        new int[4] { 4,10,19,36 },//26
        new int[4] { 6,24,30,36 },//27
        new int[4] { 7,21,28,36 },//28
        new int[4] { 30,8,5,36 },//29
        new int[4] { 35,22,9,36 },//30
        new int[4] { 15,27,29,36 },//31
        new int[4] { 18,13,30,36 },//32
        new int[4] { 21,20,24,36 },//33
        new int[4] { 5,26,31,36 },//34
        new int[4] { 12,34,14,36 },//35
        new int[4] { 33,16,35,36 },//36
        new int[4] { 4,6,7,36 },//37
        new int[4] { 8,9,30,36 },//38
        new int[4] { 15,18,29,36 },//39
        new int[4] { 21,20,31,36 },//40
        new int[4] { 12,16,4,36 },//41
        new int[4] { 21,9,18,36 },//42
        new int[4] { 8,15,20,36 },//43
        new int[4] { 12,31,16,36 },//44
        new int[4] { 9,4,6,36 },//45
    };

    /// <summary>
    /// Static, so all callers share one cursor within the selected row; GetLevel moves it from 0 up
    /// to the row length, 4.
    /// </summary>
    public static int CurrentLevelIndex = 0;

    public int GetSelectLevelLength(int seletLevel)
    {
        // Gives one less than the row length, which is 3 for every row.
        return Level[seletLevel].Length-1;
    }

    public void ResetLevelIndex()
    {
        CurrentLevelIndex = 0;
        GameManager.HasEnterStageBeginLocalPositionFlag = false;

    }

    public void SetCurrentLevelIndex(int i)
    {
        CurrentLevelIndex = i;
        // Only negative values are clamped. Values past the row end are left for GetLevel to
        // report as -1 or -3.
        if (CurrentLevelIndex< 0)
        {
            CurrentLevelIndex = 0;
        }
        Debug.Log("当前处在小节：" + CurrentLevelIndex);
    
    }

    public void EnterNextLevel()
    {
        Debug.Log("直接进入下一关");
        CurrentLevelIndex = 0;
        GameManager.HasEnterStageBeginLocalPositionFlag = false;
        //TA 关卡
        TJSDKBase.Instance.AnalyzeFinishLevel("ChallengeLevel" + GameManager.CurrentSelectLevelIndex.ToString());
        // The finish report has to read the old index, so the increment sits between the finish
        // and start reports. The new index is then saved.
        GameManager.CurrentSelectLevelIndex++;

        TJSDKBase.Instance.AnalyzeStartLevel("ChallengeLevel" + GameManager.CurrentSelectLevelIndex.ToString());
        TJSDKBase.Instance.AnalyzeEvent("ChallengeLevel" + GameManager.CurrentSelectLevelIndex.ToString(), null);

        GameManager.SetCurrentSelectLevelIndexPrefs(GameManager.CurrentSelectLevelIndex);
    }

    public void ResetLevel()
    {
        CurrentLevelIndex = 0;
        GameManager.HasEnterStageBeginLocalPositionFlag = false;
        //ta：通关
        TJSDKBase.Instance.AnalyzeFinishLevel("ChallengeLevel" + GameManager.CurrentSelectLevelIndex.ToString());
        GameManager.CurrentSelectLevelIndex = 0;
        GameManager.SetCurrentSelectLevelIndexPrefs(GameManager.CurrentSelectLevelIndex);
        TJSDKBase.Instance.AnalyzeEvent("PassAllChallengeLevel", null);
    }

    public int GetLevel(int seletLevel)
    { 
        int level = 0;
        if (seletLevel>= Level.Length)
        {
            Debug.LogError("选择的关卡超过了限制");
            return -2;
        }

        // This check runs before the general past-the-end check, so the last row answers -3
        // instead of -1. Example: cursor 4 with seletLevel 44 gives -3, with seletLevel 10 gives
        // -1, and seletLevel 45 or more already gave -2.
        if (CurrentLevelIndex>= Level[seletLevel].Length&&seletLevel>= Level.Length-1)
        {
            Debug.Log("这是最后一关");
            return -3;
        }
   
        if (CurrentLevelIndex >= Level[seletLevel].Length  )
        {
            Debug.Log("选择关卡内部场景数超过最大长度");
            return -1;
        }    

        // Example: seletLevel 0 with cursor 0 returns 32 and moves the cursor to 1, so successive
        // calls yield 32, 17, 27, 36, then -1.
        level =  Level[seletLevel][CurrentLevelIndex];
        CurrentLevelIndex++;
        Debug.Log("CurrentLevelIndex:" + CurrentLevelIndex);
        return level;

    
    }
    void Start()
    {
        Debug.Log("level长度"+Level.Length);
        Debug.Log("level0长度" + Level[0].Length);
    }
}
