/*
 * Extension methods that wrap DOTween.To around a GObject's alpha, scale or position getter and
 * setter, plus one that starts an empty sequence. Each result passes through Bind, which sets the
 * tween's target only when asked.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;

/// <summary>
/// DOTween tweens and sequences on FairyGUI objects. With setTarget the tween is bound to the
/// object, so DOTween.Kill(obj) stops it.
/// </summary>
public static class FairyGUIAction
{
    public static Sequence CreateSequence(this GObject obj, bool setTarget = false)
    {
        return Bind(DOTween.Sequence(), obj, setTarget);
    }

    public static Tweener DoTweenFade(this GObject obj, float endAlpha, float duration, bool setTarget = false)
    {
        // The getter gives DOTween the start value when the tween starts, and the setter writes
        // each step straight back to obj.
        return Bind(DOTween.To(() => obj.alpha, (alpha) => obj.alpha = alpha, endAlpha, duration), obj, setTarget);
    }

    public static Tweener DoTweenScale(this GObject obj, Vector2 endScale, float duration, bool setTarget = false)
    {
        return Bind(DOTween.To(() => obj.scale, (scale) => obj.scale = scale, endScale, duration), obj, setTarget);
    }

    public static Tweener DoTweenMove(this GObject obj, Vector2 endXY, float duration, bool setTarget = false)
    {
        return Bind(DOTween.To(() => obj.xy, (xy) => obj.xy = xy, endXY, duration), obj, setTarget);
    }

    /// <summary>
    /// Without setTarget the tween has no target, so it can be controlled only through the returned
    /// reference.
    /// </summary>
    private static T Bind<T>(T tween, GObject obj, bool setTarget) where T : Tween
    {
        if (setTarget)
        {
            tween.SetTarget(obj);
        }
        return tween;
    }
}
