/*
 * The player's balloon: it registers itself as instance, adds one gold per AddGold call and ends a
 * running game on any trigger.
 */
using UnityEngine;

public class Balloon : MonoBehaviour
{
    public static Balloon instance;

    void Awake()
    {
        instance = this;
    }

    //每通过一个场景加一金币
    public void AddGold()
    {
        GameManager.Gold += 1;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (GameCtrl.Bo_GameStart)
        {
            GameCtrl.instance.GameOver();
        }
    }
}
