/*
 * Implements a socket item that spawns three linked twin items around itself when dragged into
 * place, then drives them according to whether an object tagged "ball" sits in its trigger.
 * OnDragCreate checks the surrounding mesh cells, creates the three companions and appends them to
 * groupOtherTwinItems in a fixed order: above, two cells left, two cells right. It also records
 * each companion's cell as item metadata. HoldOff installs enter and exit handlers that switch
 * those companions and swap the socket sprite, and HoldOn removes the handlers and restores the
 * idle sprite. Init loads the clip that plays when a ball enters.
 */
using UnityEngine;

public class SceneItemSwitchSocket : GroupSceneItem
{
    /// <summary>
    /// Index 0 is the sprite shown with no ball and after HoldOn, and index 1 is shown while a ball
    /// is inside, so the array needs at least two entries.
    /// </summary>
    public Sprite[] socketSprites;
    public SceneItemCollider itemCollider;
    AudioClip audioClip;

    public override void HoldOff()
    {
        base.HoldOff();

        // These handlers index groupOtherTwinItems by position, so they depend on OnDragCreate
        // having added the above, two-left and two-right companions in that order.
        itemCollider.SetTriggerEnterEvent((g) =>
        {
            if (g.CompareTag("ball"))
            {
                // On entry the first two companions are switched on and the third off, and the
                // exit handler below applies the exact opposite pattern.
                groupOtherTwinItems[0].Switch(true);
                groupOtherTwinItems[1].Switch(true);
                groupOtherTwinItems[2].Switch(false);

                GetComponentInChildren<SpriteRenderer>().sprite = socketSprites[1];
                //播放音频
                AudioManager.Instance.PlayAudioClip(audioClip);
            }
        });

        // 触发器退出
        itemCollider.SetTriggerExitEvent((g) =>
        {
            if (g.CompareTag("ball"))
            {
                groupOtherTwinItems[0].Switch(false);
                groupOtherTwinItems[1].Switch(false);
                groupOtherTwinItems[2].Switch(true);
                GetComponentInChildren<SpriteRenderer>().sprite = socketSprites[0];
            }
        });

    }

    // 属性释放回调
    public override void HoldOn()
    {
        base.HoldOn();
        // Passing null clears both handlers, so a ball has no effect on the companions until
        // HoldOff installs them again.
        itemCollider.SetTriggerEnterEvent(null);
        itemCollider.SetTriggerExitEvent(null);

        GetComponentInChildren<SpriteRenderer>().sprite = socketSprites[0];
    }

    protected override void Init()
    {
        base.Init();
        // The clip is loaded once from the item's chart info and reused on every ball entry.
        audioClip = AssetManager.Instance.LoadAudioClip(SceneItemInfo.audioPath);
    }

    public override bool OnDragCreate()
    {
        base.OnDragCreate();

        // Six neighbouring cells are looked up in grid units: up one, left one, two and three, and
        // right one and two. Companions go only to up, two left and two right, and the others
        // merely have to be checked.
        Vector2 itemPos = mScenePos + Vector2.up;
        Vector2 itempos1 = mScenePos + Vector2.left;
        Vector2 itempos2 = mScenePos + Vector2.left * 2;
        Vector2 itempos3 = mScenePos + Vector2.left * 3;
        Vector2 itempos4 = mScenePos + Vector2.right;
        Vector2 itempos5 = mScenePos + Vector2.right * 2;

        MeshItem meshItem1 = UIEditController.Instance.editMesh.FindMeshItem(itemPos);
        MeshItem meshItem2 = UIEditController.Instance.editMesh.FindMeshItem(itempos1);
        MeshItem meshItem3 = UIEditController.Instance.editMesh.FindMeshItem(itempos2);
        MeshItem meshItem4 = UIEditController.Instance.editMesh.FindMeshItem(itempos3);
        MeshItem meshItem5 = UIEditController.Instance.editMesh.FindMeshItem(itempos4);
        MeshItem meshItem6 = UIEditController.Instance.editMesh.FindMeshItem(itempos5);
        // If any of the six cells does not exist, the socket removes itself from the mesh and
        // returns false.
        if (meshItem2 && meshItem1 && meshItem3 && meshItem4 && meshItem5 && meshItem6)
        {
            // Five of the cells must be Free, but the cell one to the left (meshItem2) only has to
            // exist, because its status is not tested.
            if (meshItem1.status == MeshItemStatus.Free &&
                meshItem3.status == MeshItemStatus.Free &&
                meshItem4.status == MeshItemStatus.Free &&
                meshItem5.status == MeshItemStatus.Free &&
                meshItem6.status == MeshItemStatus.Free)
            {
                // Each companion is built from a prefab loaded by resource name and gets this
                // socket as otherTwinItem plus the same number and tipColor, which links the
                // group.
                TwinItem twinItem = GameObject.Instantiate(Resources.Load("1204") as GameObject)
                    .GetComponent<TwinItem>();
                twinItem.otherTwinItem = this; // 添加关联标识
                twinItem.number = number;
                twinItem.tipColor = this.tipColor;
                twinItem.SetPos(itemPos);

                twinItem.SceneItemInfo = ChartManager.Instance.FindSceneItemChart(twinItem.ID);
                UIEditController.Instance.editMesh.PutSceneItem(twinItem); // 放置
                // 存储数据
                groupOtherTwinItems.Add(twinItem);
                // Positions are stored as "x-y" under the same metaKey each time, so a socket at
                // (3,2) records "3-3" for the cell above.
                PutItemMeta(metaKey, itemPos.x + "-" + itemPos.y);

                TwinItem twinItem2 = GameObject.Instantiate(Resources.Load("1205") as GameObject)
                    .GetComponent<TwinItem>();
                twinItem2.otherTwinItem = this;
                twinItem2.number = number;
                twinItem2.tipColor = this.tipColor;
                twinItem2.SetPos(itempos2);
                twinItem2.SceneItemInfo = ChartManager.Instance.FindSceneItemChart(twinItem2.ID);
                groupOtherTwinItems.Add(twinItem2);

                // This companion is added to groupOtherTwinItems before it is placed; the trigger
                // handlers rely on the list order, not the placement order.
                UIEditController.Instance.editMesh.PutSceneItem(twinItem2);
                // 存储数据
                PutItemMeta(metaKey, itempos2.x + "-" + itempos2.y);

                TwinItem twinItem3 = GameObject.Instantiate(Resources.Load("1206") as GameObject)
                    .GetComponent<TwinItem>();
                twinItem3.otherTwinItem = this;
                twinItem3.number = number;
                twinItem3.tipColor = this.tipColor;

                twinItem3.SetPos(itempos5);

                twinItem3.SceneItemInfo = ChartManager.Instance.FindSceneItemChart(twinItem3.ID);
                UIEditController.Instance.editMesh.PutSceneItem(twinItem3);
                groupOtherTwinItems.Add(twinItem3);
                // 存储数据
                PutItemMeta(metaKey, itempos5.x + "-" + itempos5.y);
            }
            else
            {
                Debug.LogError("-------");
                UIEditController.Instance.editMesh.RemoveSceneItem(this);
                return false;
            }
        }
        else
        {
            Debug.LogError("++++++++");
            UIEditController.Instance.editMesh.RemoveSceneItem(this);
            return false;
        }

        return true;
    }
}
