// Stand-in for the LeanTween tweening library: value tweens and delayed calls, run in game time
// by the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    class Tween
    {
        public Action<float> onValue;
        public Action onDone;
        public float from, to, time, elapsed;
    }

    static readonly List<Tween> tweens = new List<Tween>();

    /// <summary>Calls back every frame with the value eased linearly from `from` to `to`; the last call is exactly `to`.</summary>
    public static void value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time) =>
        tweens.Add(new Tween { onValue = callOnUpdate, from = from, to = to, time = time });

    /// <summary>Calls back once, after `delayTime` seconds of game time.</summary>
    public static void delayedCall(float delayTime, Action callback) =>
        tweens.Add(new Tween { onDone = callback, time = delayTime });

    internal static void Tick()
    {
        foreach (var tween in tweens.ToArray())
        {
            tween.elapsed += Time.deltaTime;
            bool done = tween.elapsed >= tween.time - Engine.Epsilon;
            tween.onValue?.Invoke(done ? tween.to : Mathf.Lerp(tween.from, tween.to, tween.elapsed / tween.time));
            if (!done) continue;
            tweens.Remove(tween);
            tween.onDone?.Invoke();
        }
    }

    internal static void Clear() => tweens.Clear();
}
