/*
 * Adapts a Spine SkeletonAnimation to HSkeletonAnimation. It always uses track 0 and converts
 * frame numbers to seconds at 30 per second. SpineAnimationState wraps a TrackEntry and identifies
 * it by its ToString value.
 */
using UnityEngine;
using DragonBones;
using Spine.Unity;
using Spine;

public class HSpineController : HSkeletonAnimation
{
    public SkeletonAnimation skeletonAnimation;

    public override bool FlipX
    {
        // Flip is stored as a scale sign: true is 1 and false is -1, and any other scale reads as
        // false.
        get { return skeletonAnimation.skeleton.ScaleX == 1; }
        set { skeletonAnimation.skeleton.ScaleX = value ? 1 : -1; }
    }

    public override bool FlipY
    {
        get { return skeletonAnimation.skeleton.ScaleY == 1; }
        set { skeletonAnimation.skeleton.ScaleY = value ? 1 : -1; }
    }

    public override float TimeScale
    {
        get { return skeletonAnimation.timeScale; }
        set { skeletonAnimation.timeScale = value; }
    }

    public override IAnimationState GetState(string name)
    {
        return new SpineAnimationState(skeletonAnimation.state.Tracks.Find((v) => v != null && v.ToString() == name));
    }

    public override IAnimationState GotoAndPlayByFrame(string name, int loop, uint frame = 0)
    {
        // loop 0 means loop forever and any other value plays once; frame 15 starts at 0.5
        // seconds.
        var trackEntry = skeletonAnimation.state.SetAnimation(0, name, loop == 0);
        trackEntry.TrackTime = frame / 30.0f;
        return new SpineAnimationState(trackEntry);
    }

    public override IAnimationState GotoAndStopByFrame(string name, uint frame = 0)
    {
        var trackEntry = skeletonAnimation.state.SetAnimation(0, name, false);
        trackEntry.TrackTime = frame / 30.0f;
        // A zero time scale holds the entry on the chosen frame.
        trackEntry.TimeScale = 0;
        return new SpineAnimationState(trackEntry);
    }
}

public class SpineAnimationState : IAnimationState
{
    private TrackEntry animationState;

    public SpineAnimationState(TrackEntry animationState)
    {
        this.animationState = animationState;
    }

    public string AnimationName
    {
        get { return animationState.ToString(); }
    }

    public void Play()
    {
        // Resumes a held entry from its beginning.
        animationState.TimeScale = 1;
        animationState.TrackTime = 0;
    }

    public void Stop()
    {
    }
}
