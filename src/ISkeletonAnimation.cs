/// <summary>
/// 骨骼动画（Spine或DragonBones）
/// </summary>
public interface ISkeletonAnimation
{
    bool FlipX { get; set; }
    bool FlipY { get; set; }
    float TimeScale { get; set; }
    IAnimationState GetState(string name);
    /// <summary>
    /// Both Goto methods start at frame 0 unless a frame is given; this one also takes a loop
    /// value.
    /// </summary>
    IAnimationState GotoAndPlayByFrame(string name, int loop, uint frame = 0);
    IAnimationState GotoAndStopByFrame(string name, uint frame = 0);
}
