/*
 * Shows or hides the Icon object on request, reachable through Instance, which the latest Awake
 * sets.
 */
using UnityEngine;

public class WXMiniDemo : MonoBehaviour
{
    public static WXMiniDemo Instance;

    public GameObject Icon;

    void Awake()
    {
        Instance = this;
    }

    public void ShowIcon()
    {
        Icon.SetActive(true);
    }

    public void HideIcon()
    {
        Icon.SetActive(false);
    }
}
