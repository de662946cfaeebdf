/*
 * Adapts a DragonBones armature to HSkeletonAnimation by forwarding flip, time scale and playback
 * to the UnityArmatureComponent. Each returned DragonBones state is wrapped in
 * DragonBonesAnimationState, so callers see only IAnimationState.
 */
using DragonBones;

public class HDragonBonesController : HSkeletonAnimation
{
    public UnityArmatureComponent dbAmination;

    public override bool FlipX
    {
        get { return dbAmination.armature.flipX; }
        set { dbAmination.armature.flipX = value; }
    }

    public override bool FlipY
    {
        get { return dbAmination.armature.flipY; }
        set { dbAmination.armature.flipY = value; }
    }

    public override float TimeScale
    {
        get { return dbAmination.timeScale; }
        set { dbAmination.timeScale = value; }
    }

    public override IAnimationState GetState(string name)
    {
        // The wrapper is built even if GetState finds nothing, in which case it holds a null
        // state.
        return new DragonBonesAnimationState(dbAmination.animation.GetState(name));
    }

    public override IAnimationState GotoAndPlayByFrame(string name, int loop, uint frame = 0)
    {
        // Arguments are reordered to DragonBones' name, frame, play-count order, and loop passes
        // through unchanged as the play count.
        return new DragonBonesAnimationState(dbAmination.animation.GotoAndPlayByFrame(name, frame, loop));
    }

    public override IAnimationState GotoAndStopByFrame(string name, uint frame = 0)
    {
        return new DragonBonesAnimationState(dbAmination.animation.GotoAndStopByFrame(name, frame));
    }
}

public class DragonBonesAnimationState : IAnimationState
{
    private AnimationState animationState;

    public DragonBonesAnimationState(AnimationState animationState)
    {
        this.animationState = animationState;
    }

    public string AnimationName
    {
        get { return animationState.name; }
    }

    public void Play()
    {
        animationState.Play();
    }

    public void Stop()
    {
        animationState.Stop();
    }
}
