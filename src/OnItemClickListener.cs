/// <summary>
/// 列表项点击监听
/// </summary>
public interface OnItemClickListener
{
}
