using UnityEngine;

/// <summary>
/// Opens and closes the panels on the canvas, one SceneCtrl for each SceneName.
/// </summary>
public class SceneManager : MonoBehaviour
{
    public static SceneManager instance;

    public enum SceneName
    {
        Title,
        Game,
        Revive,
        GoldShop,
        SkinShop,
        Gift,
        Explanation,
        SelectLevelPanel,
        SelectCrazyPanel,
    }

    /// <summary>
    /// Indexed by SceneName.
    /// </summary>
    public SceneCtrl[] Scenes;

    /// <summary>
    /// The screen's upper right corner.
    /// </summary>
    public Transform URAnchor;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        OpenScene(SceneName.Title);
    }

    public void OpenScene(SceneName name)
    {
        Scenes[(int)name].OpenScene();
    }

    public void CloseScene(SceneName name)
    {
        Scenes[(int)name].CloseScene();
    }

    /// <summary>
    /// Closes every open panel and opens this one.
    /// </summary>
    public void ChangeTo(SceneName name)
    {
        for (int i = 0; i < Scenes.Length; i++)
        {
            if (i != (int)name && Scenes[i].gameObject.activeSelf)
            {
                Scenes[i].CloseScene();
            }
        }
        OpenScene(name);
    }
}
