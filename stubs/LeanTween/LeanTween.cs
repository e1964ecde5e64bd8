// Stand-in for the LeanTween tweening library: the tweens the project starts (local moves, scale,
// a canvas group's alpha, a value handed to a callback, a delayed call) run over time in the
// engine's frame loop (one system added to EngineLoop), apply their eased value each frame, call
// their completion callback at the end, and are cancelled by the object they were started on.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeOutCubic }

public class LTDescr
{
    internal GameObject Target;
    internal float Duration, Delay, Elapsed;
    internal Func<Action<float>> Begin;
    internal Action<float> Apply;
    internal Action OnComplete;
    internal LeanTweenType Ease = LeanTweenType.linear;
    internal bool PingPong, Backwards;

    public LTDescr setEase(LeanTweenType EaseType)
    {
        Ease = EaseType;
        return this;
    }

    public LTDescr setOnComplete(Action OnComplete)
    {
        this.OnComplete = OnComplete;
        return this;
    }

    /// <summary>Goes there and back for ever; it never completes.</summary>
    public LTDescr setLoopPingPong()
    {
        PingPong = true;
        return this;
    }

    /// <summary>Advances by the frame's time; true when the tween is over.</summary>
    internal bool Step(float DeltaTime)
    {
        if (Delay > 0f)
        {
            Delay -= DeltaTime;
            return false;
        }
        if (Apply == null)
            Apply = Begin?.Invoke() ?? (Value => { });
        Elapsed += DeltaTime;
        float Ratio = Duration <= 0f ? 1f : Mathf.Clamp01(Elapsed / Duration);
        float Eased = Ease == LeanTweenType.easeOutCubic ? 1f - Mathf.Pow(1f - Ratio, 3f) : Ratio;
        Apply(Backwards ? 1f - Eased : Eased);
        if (Ratio < 1f)
            return false;
        if (!PingPong)
            return true;
        Backwards = !Backwards;
        Elapsed = 0f;
        return false;
    }
}

public static class LeanTween
{
    private static readonly List<LTDescr> Tweens = new List<LTDescr>();
    private static bool Registered;

    /// <summary>Starts a tween; Begin reads the start value when it starts and returns what applies a ratio.</summary>
    private static LTDescr Push(GameObject Target, float Time, Func<Action<float>> Begin)
    {
        if (!Registered)
        {
            EngineLoop.AddSystem(Update);
            Registered = true;
        }
        var Tween = new LTDescr { Target = Target, Duration = Time, Begin = Begin };
        Tweens.Add(Tween);
        return Tween;
    }

    private static void Update()
    {
        foreach (var Tween in Tweens.ToArray())
        {
            if (!Tweens.Contains(Tween))
                continue;
            if (!Tween.Target)
            {
                Tweens.Remove(Tween);
                continue;
            }
            if (!Tween.Step(Time.deltaTime))
                continue;
            Tweens.Remove(Tween);
            Tween.OnComplete?.Invoke();
        }
    }

    private static float Lerp(float From, float To, float Ratio) => From + (To - From) * Ratio;

    public static LTDescr moveLocalX(GameObject GameObject, float To, float Time) => Push(GameObject, Time, () =>
    {
        var Transform = GameObject.transform;
        float From = Transform.localPosition.x;
        return Ratio => { var P = Transform.localPosition; P.x = Lerp(From, To, Ratio); Transform.localPosition = P; };
    });

    public static LTDescr moveLocalY(GameObject GameObject, float To, float Time) => Push(GameObject, Time, () =>
    {
        var Transform = GameObject.transform;
        float From = Transform.localPosition.y;
        return Ratio => { var P = Transform.localPosition; P.y = Lerp(From, To, Ratio); Transform.localPosition = P; };
    });

    public static LTDescr scale(GameObject GameObject, Vector3 To, float Time) => Push(GameObject, Time, () =>
    {
        var Transform = GameObject.transform;
        var From = Transform.localScale;
        return Ratio => Transform.localScale = From + (To - From) * Ratio;
    });

    public static LTDescr alphaCanvas(CanvasGroup CanvasGroup, float To, float Time) => Push(CanvasGroup.gameObject, Time, () =>
    {
        float From = CanvasGroup.alpha;
        return Ratio => { if (CanvasGroup) CanvasGroup.alpha = Lerp(From, To, Ratio); };
    });

    public static LTDescr value(GameObject GameObject, Action<float> CallOnUpdate, float From, float To, float Time) =>
        Push(GameObject, Time, () => Ratio => CallOnUpdate(Lerp(From, To, Ratio)));

    public static LTDescr delayedCall(GameObject GameObject, float DelayTime, Action Callback) =>
        Push(GameObject, DelayTime, null).setOnComplete(Callback);

    /// <summary>Stops the object's tweens without calling their completion callbacks.</summary>
    public static void cancel(GameObject GameObject) => Tweens.RemoveAll(Tween => ReferenceEquals(Tween.Target, GameObject));
}
