/*
 * Makes evenly spaced points from 0 to 1 and picks the point nearest a value.
 */
using System;

/// <summary>
/// UI工具
/// </summary>
public static class HUIUtils
{
    /// <summary>
    /// 把0到1分成count个等距的点
    /// </summary>
    public static float[] SplitNumToRange(int count)
    {
        // count 5 gives 0, 0.25, 0.5, 0.75, 1; a count of 1 or less gives a single 0, because slot
        // 0 keeps its default.
        float[] range = new float[Math.Max(count, 1)];
        for (int i = 1; i < count; i++)
        {
            range[i] = (float)i / (count - 1);
        }
        return range;
    }

    /// <summary>
    /// 取最接近value的点
    /// </summary>
    public static float LimitDistence(float value, float[] range)
    {
        float nearest = range[0];
        for (int i = 1; i < range.Length; i++)
        {
            // Strict < keeps the earlier point on a tie, so 0.125 against 0 and 0.25 snaps to 0.
            if (Math.Abs(range[i] - value) < Math.Abs(nearest - value))
            {
                nearest = range[i];
            }
        }
        return nearest;
    }
}
