/// <summary>
/// 列表滚动与拖动监听，参数为水平与竖直的归一化位置
/// </summary>
public interface OnScrollChangeListener
{
    void OnScrollChange(float h, float v);

    /// <summary>
    /// OnScrollChange reports position changes; these three report drag start, movement and end.
    /// </summary>
    void OnScrollDrag(float h, float v);

    void OnScrollDragBegin(float h, float v);

    void OnScrollDragEnd(float h, float v);
}
