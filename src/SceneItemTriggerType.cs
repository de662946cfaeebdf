/// <summary>
/// 点选场景物品时的反应：Edit（默认）拿起并打开物品的操作栏（旋转、选行列、参数、删除），Base只拿起移动
/// </summary>
public enum SceneItemTriggerType
{
    Edit,
    Base
}
