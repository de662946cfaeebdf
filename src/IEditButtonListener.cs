/// <summary>
/// 物品栏里点选了一个物品
/// </summary>
public interface IEditButtonListener
{
    void OnUISceneItemClick(UISceneItem item);
}
