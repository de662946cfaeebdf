/// <summary>
/// 编辑场景中物品的创建、删除和拖放创建
/// </summary>
public interface IEditMeshItemListener
{
    void OnItemCreate(SceneItemBase item);

    void OnItemDestroy(SceneItemBase item);

    /// <summary>
    /// Reported separately from OnItemCreate for items made by dragging.
    /// </summary>
    void OnDragCreate(SceneItemBase item);
}
