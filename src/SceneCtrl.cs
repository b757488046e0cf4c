/*
 * Base for UI panels: a CanvasGroup fades each panel in and out over 0.2 s on unscaled time. The
 * same alpha gates raycasts, so a panel takes pointer hits only when fully opaque.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(CanvasGroup))]
public class SceneCtrl : MonoBehaviour, ICanvasRaycastFilter
{
    [HideInInspector]
    public CanvasGroup cg;

    /// <summary>
    /// Graphics的RayCast射线检测
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        // Valid only at alpha exactly 1, so the panel ignores hits during both fades.
        return CG.alpha == 1;
    }

    public CanvasGroup CG
    {
        get
        {
            // Found lazily on first use, and added if absent.
            if (cg == null)
            {
                cg = GetComponent<CanvasGroup>();
            }

            if (cg == null)
            {
                cg = gameObject.AddComponent<CanvasGroup>();
            }

            return cg;
        }
    }

    /// <summary>
    /// 打开场景（UI界面）
    /// </summary>
    public virtual void OpenScene()
    {
        CG.DOKill();
        CG.alpha = 0;
        gameObject.SetActive(true);
        // SetUpdate(true) uses unscaled time, so the fade completes even when Time.timeScale is 0.
        CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
    }

    /// <summary>
    /// 关闭场景（UI界面）
    /// </summary>
    public virtual void CloseScene()
    {
        // The object is deactivated only once the fade-out completes.
        CG.DOFade(0, 0.2f).SetUpdate(true).SetEase(Ease.Linear).OnComplete(delegate()
        {
            gameObject.SetActive(false);
        });
    }
}
