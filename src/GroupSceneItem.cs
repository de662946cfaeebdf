/// <summary>
/// 成组的关联物品：一个物品带着groupOtherTwinItems里的一组伙伴
/// 伙伴的格子按groupMetaKeys记在本物品的参数里，读图后据此找回；删除时整组一起删除
/// </summary>
public class GroupSceneItem : TwinItem
{
    /// <summary>
    /// Runs once all items exist and rebuilds the partner list: each groupMetaKeys entry is a meta
    /// tag whose value is a cell, and the TwinItem in that cell becomes a partner.
    /// </summary>
    public override void OnCreateEndAll()
    {
        base.OnCreateEndAll();
        // Clearing first means a repeated call does not add the same partners twice.
        groupOtherTwinItems.Clear();
        for (int i = 0; i < groupMetaKeys.Length; i++)
        {
            MetaValue metaValue = sceneItemInfos.metas.Find(v1 => v1.tag == groupMetaKeys[i]);
            // A missing tag, an empty cell or an item that is not a TwinItem is skipped.
            TwinItem item = metaValue == null ? null : UIEditController.Instance.editMesh.GetSceneItemOne(metaValue.value) as TwinItem;
            if (item != null)
            {
                // Each partner points back to this item and takes its number.
                item.otherTwinItem = this;
                item.number = number;
                groupOtherTwinItems.Add(item);
            }
        }
    }

    public override void DestroyItem()
    {
        base.DestroyItem();
        EditMesh editMesh = UIEditController.Instance.editMesh;
        for (int i = 0; i < groupOtherTwinItems.Count; i++)
        {
            TwinItem item = groupOtherTwinItems[i];
            // A partner is removed only while its cell still holds that same partner, so a cell
            // already cleared or reused is left alone.
            if (item != null && editMesh.GetSceneItemOne(item.mScenePos) == item)
            {
                editMesh.RemoveSceneItem(item);
            }
        }
    }
}
