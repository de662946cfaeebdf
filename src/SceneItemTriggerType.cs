/// <summary>
/// 点选场景物品时的反应：Base只拿起移动，Edit还打开物品的操作栏（旋转、选行列、参数、删除）
/// </summary>
public enum SceneItemTriggerType
{
    Base,
    Edit
}
