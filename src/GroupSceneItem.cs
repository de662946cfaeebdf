/// <summary>
/// 成组的关联物品：一个物品带着groupOtherTwinItems里的一组伙伴
/// </summary>
public class GroupSceneItem : TwinItem
{
}
