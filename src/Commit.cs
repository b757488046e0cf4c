/*
 * Registers itself as the static instance on wake; CommitShow opens whatever panel CommitPanel
 * holds.
 */
using UnityEngine;

/// <summary>
/// 评分面板
/// </summary>
public class Commit : MonoBehaviour
{
    public static Commit instance;

    public GameObject CommitPanel;

    void Awake()
    {
        instance = this;
    }

    public void CommitShow()
    {
        CommitPanel.SetActive(true);
    }
}
