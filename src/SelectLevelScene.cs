/*
 * Level-selection panel that publishes itself through a static Instance and numbers its child
 * items from 1 in Start. Every time it is enabled it closes the push icon panel and hides the
 * WXMiniDemo icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectLevelScene : SceneCtrl
{
    public Transform LevelItemFatherGameObject;

    public static SelectLevelScene Instance;

    public Sprite LockImage;
    public Sprite UnLockImage;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Child order defines the numbering: the first child is named 1 and gets index 0, and
        // every child needs a LevelItemClick.
        for (int i = 0; i < LevelItemFatherGameObject.childCount; i++)
        {
            LevelItemFatherGameObject.GetChild(i).GetComponent<LevelItemClick>().SetLevelItemName(i + 1);
            LevelItemFatherGameObject.GetChild(i).GetComponent<LevelItemClick>().LevelItemIndex = i;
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

    void OnDisable()
    {
    }

    /// <summary>
    /// 返回按钮
    /// </summary>
    public void BackBtnClick()
    {
        // Closes through SceneManager under the SelectLevelPanel id.
        SceneManager.instance.CloseScene(SceneManager.SceneName.SelectLevelPanel);
    }
}
