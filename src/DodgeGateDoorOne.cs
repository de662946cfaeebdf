/*
 * DodgeGate variant that loads its twin from the Resources prefab "1020" instead of through the
 * asset manager. It calls Statistics in place of base.OnDragCreate and shows the closed door on
 * HoldOn.
 */
using UnityEngine;

public class DodgeGateDoorOne : DodgeGate
{
    public override bool OnDragCreate()
    {
        // DodgeGate.OnDragCreate is skipped because it would spawn a twin from its own prefab as
        // well.
        Statistics();
        Vector2 twinPos = mScenePos + Vector2.left;
        MeshItem meshItem = UIEditController.Instance.editMesh.FindMeshItem(twinPos);
        if (meshItem != null && meshItem.status == MeshItemStatus.Free)
        {
            GameObject go = GameObject.Instantiate(Resources.Load("1020") as GameObject);
            TwinItem twinItem = go.GetComponent<TwinItem>();
            twinItem.number = number;
            this.otherTwinItem = twinItem;
            twinItem.otherTwinItem = this;
            twinItem.SetPos(twinPos);
            twinItem.tipColor = tipColor;
            twinItem.SceneItemInfo = ChartManager.Instance.FindSceneItemChart(twinItem.ID);

            UIEditController.Instance.editMesh.PutSceneItem(twinItem);

            PutItemMeta(metaKey, twinPos.x + "-" + twinPos.y);
        }
        else
        {
            UIEditController.Instance.editMesh.RemoveSceneItem(this);
            return false;
        }
        return true;
    }

    public override void HoldOn()
    {
        base.HoldOn();
        // Forces the closed frame on reset; DodgeGate.HoldOn only re-enables idleEffect.
        anim_Door.Play("shimenClose");
        anim_Door.Update(0);
    }

    protected override void SwitchOFF()
    {
        // The base handler already plays shimenClose along with the audio, so this restarts the
        // same close animation.
        base.SwitchOFF();
        anim_Door.Play("shimenClose");
        anim_Door.Update(0);
    }

    protected override void SwitchON()
    {
        base.SwitchON();
        anim_Door.Play("shimenOpen");
        anim_Door.Update(0);
    }
}
