/*
 * Plays a group of UIAnimation with one mode and gives the completion action only to the one with
 * the longest run by GetFullTimeLength, which ignores delayTime.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIAnimationPlayer
{
    List<UIAnimation> animations = new List<UIAnimation>();

    public void InitAnimations(List<UIAnimation> anims)
    {
        // Keeps the caller's list object, not a copy.
        animations = anims;
    }

    public void PlayUIAnimation(System.Action action, int mode)
    {
        int animIndex = GetMaxTimeAnimationIndex();
        for (int i = 0; i < animations.Count; i++)
        {
            if (i != animIndex)
                animations[i].Play(null, mode);
        }
        // With an empty list, index 0 throws here.
        animations[animIndex].Play(action, mode);
    }

    public int GetCount()
    {
        return animations.Count;
    }

    private int GetMaxTimeAnimationIndex()
    {
        int index = 0;
        for (int i = 1; i < animations.Count; i++)
        {
            // Strict comparison keeps the earliest on ties.
            if (GetFullTimeLength(i) > GetFullTimeLength(index))
                index = i;
        }
        return index;
    }

    private float GetFullTimeLength(int index)
    {
        float length = 0;
        // PingPong counts twice: time 1 PingPong (2) beats time 1.5 Once.
        if (animations[index].playMode == UIAnimation.PlayMode.PingPong)
        {
            length = animations[index].time * 2;
        }
        else
        {
            length = animations[index].time;
        }
        return length;
    }
}
