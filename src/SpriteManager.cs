/*
 * Loads a sprite from Resources by path; Unity returns null when none exists.
 */
using UnityEngine;

public class SpriteManager
{
    public static Sprite Load(string path)
    {
        return Resources.Load<Sprite>(path);
    }
}
