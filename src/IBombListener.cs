/// <summary>
/// 被炸弹炸到时回调
/// </summary>
public interface IBombListener
{
    void OnBombTrigger();
}
