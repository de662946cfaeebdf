/// <summary>
/// 网格格子的鼠标事件，按编辑模式注册到EditMesh
/// </summary>
public interface IMeshItemListener
{
    /// <summary>
    /// Each callback receives the grid cell under the mouse.
    /// </summary>
    void OnMouseEnter(MeshItem item);

    void OnMouseExit(MeshItem item);

    void OnMouseDown(MeshItem item);

    void OnMouseUp(MeshItem item);
}
