// Stand-in for the NQTime timer helper: repeating callbacks in game time, run by the engine
// stand-in's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

public class NQTime
{
    public static readonly NQTime time = new NQTime();

    class Timer
    {
        public float delay, elapsed;
        public int timesLeft;
        public Action callback;
    }

    readonly List<Timer> timers = new List<Timer>();

    /// <summary>Calls back `times` times, once every `delay` seconds of game time.</summary>
    public void AddTimer(float delay, int times, Action callback) =>
        timers.Add(new Timer { delay = delay, timesLeft = times, callback = callback });

    internal void Tick()
    {
        foreach (var timer in timers.ToArray())
        {
            timer.elapsed += Time.deltaTime;
            if (timer.elapsed < timer.delay - Engine.Epsilon) continue;
            timer.elapsed -= timer.delay;
            if (--timer.timesLeft <= 0) timers.Remove(timer);
            timer.callback();
        }
    }

    internal void Clear() => timers.Clear();
}
