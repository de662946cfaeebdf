/// <summary>
/// 网格的编辑模式：场景编辑或事件编辑
/// </summary>
public enum EditMode
{
    SceneEdit,
    EventEdit
}
