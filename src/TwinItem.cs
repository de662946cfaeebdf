/*
 * Links a scene item to a partner TwinItem whose lookup key is stored in its metadata. After all
 * items are created, the item finds its partner, sets both partner references and copies its count
 * to the partner. If tipColor is set, it also copies the colour and refreshes the edit window's
 * text. Moving the item writes its position into the partner's metadata, and destroying it removes
 * the partner too.
 */
using UnityEngine;
using System.Collections.Generic;

public class TwinItem : SceneItemBase
{
    public TwinItem otherTwinItem;
    public Color tipColor;

    public string metaKey = "Rkey";
    public string[] groupMetaKeys;

    public List<TwinItem> groupOtherTwinItems;

    public override void OnCreate()
    {
        base.OnCreate();
        Statistics();
    }

    public override bool OnDragCreate()
    {
        base.OnDragCreate();
        Statistics();
        return true;
    }

    public override void DestroyItem()
    {
        base.DestroyItem();
        if (otherTwinItem != null)
        {
            UIEditController.Instance.editMesh.RemoveSceneItem(otherTwinItem);
        }
    }

    public override void SetPos(Vector2 pos)
    {
        base.SetPos(pos);
        if (otherTwinItem != null)
        {
            // Position (3.5, 2) is stored as "3.5-2".
            otherTwinItem.PutItemMeta(metaKey, pos.x + "-" + pos.y);
        }
    }

    /// <summary>
    /// number becomes the edit mesh's count of items with this ID.
    /// </summary>
    protected void Statistics()
    {
        number = UIEditController.Instance.editMesh.GetItemCount(ID);
    }

    public override void OnCreateEndAll()
    {
        base.OnCreateEndAll();
        MetaValue metaValue = sceneItemInfos.metas.Find(v1 => v1.tag == metaKey);
        if (metaValue != null)
        {
            // A null value is looked up as an empty string.
            var other = UIEditController.Instance.editMesh.GetSceneItemOne(metaValue.value ?? "");
            if (other != null && other is TwinItem)
            {
                otherTwinItem = other as TwinItem;
                otherTwinItem.otherTwinItem = this;
                otherTwinItem.OnOtherCreate(otherTwinItem);
                otherTwinItem.number = number;
                // Color.clear means no colour was chosen, so the partner keeps its own.
                if (tipColor != Color.clear)
                {
                    otherTwinItem.tipColor = tipColor;
                    ((HWindowManager.Instance.GetWindow("Canvas_EditMain")) as UIEditMainWindow).ChangeCodeText(otherTwinItem);
                }
            }
        }
    }

    public virtual void OnOtherCreate(TwinItem twinItem)
    {

    }

    public virtual int UpdateCount()
    {
        number = UIEditController.Instance.editMesh.GetItemCount(ID);
        return number;
    }
}
