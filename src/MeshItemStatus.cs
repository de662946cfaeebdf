/// <summary>
/// 格子状态：空闲或被物品占用
/// </summary>
public enum MeshItemStatus
{
    Free,
    Occupy
}
