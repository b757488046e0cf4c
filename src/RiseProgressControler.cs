/*
 * Moves this object upward while GameManager.HasEnterStageBeginLocalPositionFlag is set and writes
 * the climbed local distance to GameManager.LevelProgress. SetRiseProgressBeginPosition records
 * the starting point. The revive methods pull the object down and restart the rise, and a
 * GameCtrl.GameOverEvent clears the flag.
 */
using UnityEngine;

public class RiseProgressControler : MonoSingleMode<RiseProgressControler>
{

    public Vector3 RiseProgressBeginPosition = new Vector3(0, 0, 0);
    // Use this for initialization
    void Start()
    {
        transform.position = new Vector3(0, 0, 0);
    }

    private void OnEnable()
    {
        // Subscribed only while enabled, so a disabled object ignores game over.
        GameCtrl.GameOverEvent += StopProgress;
    }

    private void OnDisable()
    {
        GameCtrl.GameOverEvent -= StopProgress;
    }

    //区域起始canvas位置的变化
    public void SetRiseProgressBeginPosition()
    {
          GameManager.LevelProgress= 0;
          transform.position = new Vector3(0, 0, 0);
          // The world position is zeroed first, so the local Y stored here is the zero point that
          // Update measures LevelProgress from.
          RiseProgressBeginPosition = transform.localPosition;
    }


    public void ReviveReSetMoreHalfPositionProgress()
    {
        // Moves down 25 world units and sets the flag again, so on later frames the rise resumes
        // from below and LevelProgress drops accordingly. The other revive method uses 12.
        transform.position -= new Vector3(0, 25, 0);
        GameManager.HasEnterStageBeginLocalPositionFlag = true;
    }
    public void ReviveReSetLessHalfPositionProgress()
    {
        transform.position -= new Vector3(0, 12, 0);
        GameManager.HasEnterStageBeginLocalPositionFlag = true;
    }
    public void StopProgress()
    {
        GameManager.HasEnterStageBeginLocalPositionFlag = false;
    }
    // Update is called once per frame
    void Update()
    {
        //游戏结束时候该功能关闭
        if (GameManager.HasEnterStageBeginLocalPositionFlag)
        {
            //世界坐标系的旋转和位移
            transform.Translate(Vector3.up * GameCtrl.RiseSpeed * Time.deltaTime);

            //本地坐标
            // Translate defaults to Space.Self. For example, begin Y 0 and local Y 30 give
            // progress 30.
            GameManager.LevelProgress = transform.localPosition.y - RiseProgressBeginPosition.y;
        }
    }
}
