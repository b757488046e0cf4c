/*
 * Registers itself as Instance; PushClick shows the icon object and PushIconClose hides it again.
 */
using UnityEngine;

public class PushIconPanel : MonoBehaviour
{
    public static PushIconPanel Instance;

    public GameObject Icon;

    void Awake()
    {
        Instance = this;
    }

    public void PushClick()
    {
        Icon.SetActive(true);
    }

    public void PushIconClose()
    {
        Icon.SetActive(false);
    }
}
