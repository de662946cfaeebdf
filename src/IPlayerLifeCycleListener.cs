/// <summary>
/// 角色生命周期的监听（出生点、复活点）
/// </summary>
public interface IPlayerLifeCycleListener
{
    void OnPlayerDead();

    /// <summary>
    /// 角色死亡时询问是否复活，复活返回true
    /// </summary>
    bool OnCheckPlayerRebirth(CharacterBase character);
}
