/*
 * Helpers that set one axis of a transform's local scale or position, keeping the other two axes
 * unchanged.
 */
using UnityEngine;

public class DateSetting
{
    public static void SetLocalScaleX(Transform t, float x)
    {
        t.localScale = new Vector3(x, t.localScale.y, t.localScale.z);
    }

    public static void SetLocalPositionY(Transform t, float y)
    {
        t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z);
    }
}
