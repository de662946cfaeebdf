/*
 * Pressure button that owns two twin items in groupOtherTwinItems. While something is in its
 * collider, it turns the first twin on and the second off, pushes the button down and plays a
 * sound. When the object leaves, the twins and the button revert. OnDragCreate places both twins
 * beside the button when the editor grid has room.
 */
using UnityEngine;

public class SceneItemIronDoorSwitch : GroupSceneItem
{
    public GameObject mButton;
    public float offsetY = 0.15f;
    public float mbuttonOffsetY;

    public SceneItemCollider sceneItemCollider;
    private AudioClip audioClip;
    Vector3 startPos;
    private void OnTrigger( GameObject obj)
    {
        Switch(true);
    }

    private void OnTriggerOver(GameObject obj)
    {
        Switch(false);
    }

    protected override void Init()
    {
        // Captured before any press, so the button offset is always measured from its rest
        // position; SceneItemInfo must already hold the chart that supplies the audio path.
        startPos = mButton.transform.localPosition;
        audioClip = AssetManager.Instance.LoadAudioClip(SceneItemInfo.audioPath);
        base.Init();
        if (sceneItemCollider != null)
        {
            // A stay event can repeat, but Switch ignores repeated true values, so only the first
            // call acts.
            sceneItemCollider.SetTriggerStayEvent(OnTrigger);
            sceneItemCollider.SetTriggerExitEvent(OnTriggerOver);
        }
    }

    protected override void SwitchON()
    {
        // When the twins come from OnDragCreate, index 0 is the twin placed on the left and index
        // 1 the one placed on the right.
        groupOtherTwinItems[0].Switch(true);
        groupOtherTwinItems[1].Switch(false);
        mButton.transform.localPosition = startPos + new Vector3(0, -offsetY, 0);
        AudioManager.Instance.PlayAudioClip(audioClip);
    }

    public override void HoldOn()
    {
        base.HoldOn();
    }

    public override void HoldOff()
    {
        base.HoldOff();
    }

    protected override void SwitchOFF()
    {
        groupOtherTwinItems[0].Switch(false);
        groupOtherTwinItems[1].Switch(true);
        mButton.transform.localPosition = startPos;
    }

    public override void SetPos( Vector2 pos)
    {
        base.SetPos(pos);
    }

    public override bool OnDragCreate()
    {
        base.OnDragCreate();

        // Six cells must all exist and be Free: the columns left and right of the button, at its
        // row and one above and below. A button at (5, 3) checks x 4 and 6 with y 2, 3 and 4.
        Vector2 pos1 = mScenePos + Vector2.left;
        Vector2 pos2 = mScenePos + Vector2.left + Vector2.up;
        Vector2 pos3 = mScenePos + Vector2.left + Vector2.down;
        Vector2 pos4 = mScenePos + Vector2.right;
        Vector2 pos5 = mScenePos + Vector2.right + Vector2.up;
        Vector2 pos6 = mScenePos + Vector2.right + Vector2.down;
        MeshItem m1 = UIEditController.Instance.editMesh.FindMeshItem(pos1);
        MeshItem m2 = UIEditController.Instance.editMesh.FindMeshItem(pos2);
        MeshItem m3 = UIEditController.Instance.editMesh.FindMeshItem(pos3);
        MeshItem m4 = UIEditController.Instance.editMesh.FindMeshItem(pos4);
        MeshItem m5 = UIEditController.Instance.editMesh.FindMeshItem(pos5);
        MeshItem m6 = UIEditController.Instance.editMesh.FindMeshItem(pos6);

        // Unity's object truth test treats a missing or destroyed MeshItem as false.
        if (m1 && m2 && m3 && m4 && m5 && m6)
        {
            if (m1.status == MeshItemStatus.Free && m2.status == MeshItemStatus.Free && m3.status == MeshItemStatus.Free
                && m4.status == MeshItemStatus.Free && m5.status == MeshItemStatus.Free && m6.status == MeshItemStatus.Free)
            {
                GameObject o1 = Resources.Load("1207") as GameObject;
                // Each twin links back to this switch and copies its number and tipColor before it
                // is placed and registered.
                TwinItem item1 = GameObject.Instantiate(o1).GetComponent<TwinItem>();
                item1.otherTwinItem = this;
                item1.number = number;
                item1.tipColor = tipColor;
                item1.SetPos(pos1);
                // ID is read from the instantiated prefab, so the chart lookup depends on the
                // prefab's serialized ID.
                item1.SceneItemInfo = ChartManager.Instance.FindSceneItemChart(item1.ID);
                UIEditController.Instance.editMesh.PutSceneItem(item1);
                groupOtherTwinItems.Add(item1);
                // Records the twin's position as "x-y" under its metaKey, for example "4-3"; each
                // PutItemMeta also marks the mesh unsaved and reruns UpdateParameter.
                PutItemMeta(item1.metaKey, pos1.x + "-" + pos1.y);


                GameObject o2 = Resources.Load("1208") as GameObject;
                TwinItem item2 = GameObject.Instantiate(o2).GetComponent<TwinItem>();
                item2.otherTwinItem = this;
                item2.number = number;
                item2.tipColor = tipColor;
                item2.SetPos(pos4);
                item2.SceneItemInfo = ChartManager.Instance.FindSceneItemChart(item2.ID);
                UIEditController.Instance.editMesh.PutSceneItem(item2);
                groupOtherTwinItems.Add(item2);
                PutItemMeta(item2.metaKey, pos4.x + "-" + pos4.y);
            }
            else 
            {
                // Without room, the switch removes itself and reports failure.
                UIEditController.Instance.editMesh.RemoveSceneItem(this);
                return false;
            }
        }
        else 
        {
            UIEditController.Instance.editMesh.RemoveSceneItem(this);
            return false; 
        }

        return true;
    }
}
