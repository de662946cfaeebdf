/// <summary>
/// 骨骼动画的一个播放状态
/// </summary>
public interface IAnimationState
{
    string AnimationName { get; }
    void Play();
    void Stop();
}
