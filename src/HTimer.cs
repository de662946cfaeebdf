/*
 * Builds coroutines that do nothing until a MonoBehaviour runs them with StartCoroutine; stopping
 * one skips every pending callback, onEnd included. Frame-based methods yield null once per frame,
 * while interval methods wait with WaitForSeconds, which follows Time.timeScale.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 计时器：每个方法返回一个交给StartCoroutine运行的协程
/// </summary>
public static class HTimer
{
    /// <summary>
    /// 延时time秒后执行
    /// </summary>
    public static IEnumerator Timing(float time, Action action)
    {
        yield return new WaitForSeconds(time);
        action();
    }

    /// <summary>
    /// 条件成立时每帧执行，条件不成立后结束
    /// </summary>
    public static IEnumerator InTiming(Action onFrame, Func<bool> condition, Action onEnd = null)
    {
        // The condition is checked before each frame, so if it is false at the start onFrame never
        // runs and onEnd runs at once.
        while (condition())
        {
            onFrame();
            yield return null;
        }
        if (onEnd != null)
        {
            onEnd();
        }
    }

    /// <summary>
    /// time秒内每帧执行，结束后执行onEnd
    /// </summary>
    public static IEnumerator InTiming(float time, Action onFrame, Action onEnd = null)
    {
        // Wraps onFrame so it ignores the elapsed time.
        return InTimingPa(time, t => onFrame(), onEnd);
    }

    /// <summary>
    /// time秒内每帧执行，参数为已过的秒数
    /// </summary>
    public static IEnumerator InTimingPa(float time, Action<float> onFrame, Action onEnd = null)
    {
        // t starts at 0 and grows by each frame's deltaTime, so the last call sees t just under
        // time: with time 0.5 and 0.1 s frames onFrame gets about 0, 0.1, 0.2, 0.3, 0.4. A time of
        // 0 or less goes straight to onEnd.
        for (float t = 0f; t < time; t += Time.deltaTime)
        {
            onFrame(t);
            yield return null;
        }
        if (onEnd != null)
        {
            onEnd();
        }
    }

    /// <summary>
    /// 倒数：每interval秒执行一次，参数从count数到1，结束后执行onEnd
    /// </summary>
    public static IEnumerator IntervalTiming(float count, float interval, Action<float> onTick, Action onEnd)
    {
        // Counts down by one: count 3 calls onTick with 3, 2, 1, each followed by one interval, so
        // onEnd comes one interval after the last tick; a count of 2.5 gives 2.5, 1.5, 0.5.
        for (float i = count; i > 0; i--)
        {
            onTick(i);
            yield return new WaitForSeconds(interval);
        }
        if (onEnd != null)
        {
            onEnd();
        }
    }

    /// <summary>
    /// 每interval秒执行一次，直到协程被停止
    /// </summary>
    public static IEnumerator IntervalTiming(float interval, Action action)
    {
        // Never ends on its own; the first call comes after one interval.
        while (true)
        {
            yield return new WaitForSeconds(interval);
            action();
        }
    }

    /// <summary>
    /// time秒内每interval秒执行一次
    /// </summary>
    public static IEnumerator IntervalTiming(float time, float interval, Action action)
    {
        // The 0.0001 slack absorbs float rounding, so time 1 with interval 0.1 still gives ten
        // calls when t sums to slightly above 1.
        for (float t = interval; t <= time + 0.0001f; t += interval)
        {
            yield return new WaitForSeconds(interval);
            action();
        }
    }

    /// <summary>
    /// 条件成立时每帧执行，参数为开始后的秒数
    /// </summary>
    public static IEnumerator FrameTiming(Action<float> onFrame, Func<bool> condition)
    {
        // Elapsed time is measured with Time.time from the first call, so onFrame gets 0 on the
        // first frame and scaled seconds afterwards.
        float start = Time.time;
        while (condition())
        {
            onFrame(Time.time - start);
            yield return null;
        }
    }

    /// <summary>
    /// 下一帧执行
    /// </summary>
    public static IEnumerator FrameNext(Action action)
    {
        yield return null;
        action();
    }
}
