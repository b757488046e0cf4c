/*
 * Level-selection panel that publishes itself through a static Instance and numbers its child
 * items from 1 in Start. Every time it is enabled it closes the push icon panel and hides the
 * WXMiniDemo icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectCrazyScene : SceneCtrl
{
    public Transform LevelItemFatherGameObject;

    public static SelectCrazyScene Instance;

    public Sprite LockImage;
    public Sprite UnLockImage;

    void Awake()
    {
        Debug.Log("-----SelectLevelScene---Awake-------");
        // Set in Awake, so the last instance to wake is the one exposed.
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Child order defines the numbering: the third child is named 3 and gets index 2, and
        // every child needs a CrazyItemClick.
        for (int i = 0; i < LevelItemFatherGameObject.childCount; i++)
        {
            LevelItemFatherGameObject.GetChild(i).GetComponent<CrazyItemClick>().SetLevelItemName(i + 1);
            LevelItemFatherGameObject.GetChild(i).GetComponent<CrazyItemClick>().LevelItemIndex = i;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnEnable()
    {
        PushIconPanel.Instance.PushIconClose();
        WXMiniDemo.Instance.HideIcon();
    }

    /// <summary>
    /// 返回按钮
    /// </summary>
    public void BackBtnClick()
    {
        // Closes through SceneManager under the SelectCrazyPanel id.
        SceneManager.instance.CloseScene(SceneManager.SceneName.SelectCrazyPanel);
    }
}
