/*
 * Abstract MonoBehaviour that lets a controller drive either animation backend through one field,
 * with subclasses mapping flipping, time scale and frame-based play or stop.
 */
using UnityEngine;
using DragonBones;
using Spine;

public abstract class HSkeletonAnimation : MonoBehaviour, ISkeletonAnimation
{
    public abstract bool FlipX { get; set; }
    public abstract bool FlipY { get; set; }
    public abstract float TimeScale { get; set; }
    public abstract IAnimationState GetState(string name);
    public abstract IAnimationState GotoAndPlayByFrame(string name, int loop, uint frame = 0);
    public abstract IAnimationState GotoAndStopByFrame(string name, uint frame = 0);
}
