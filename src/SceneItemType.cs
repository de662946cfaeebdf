/// <summary>
/// 场景物品的种类：普通物品或出生点
/// </summary>
public enum SceneItemType
{
    Normal,
    BrithPoint
}
