/*
 * A scene item that carries a trigger ID and an on/off state and reports them through EditMesh.
 * Switching on or off broadcasts the new state. The ID is read from the select_triggerid
 * parameter. Finishing creation sends an off state for that ID, and drag-creating broadcasts an
 * off state.
 */
using System.Collections.Generic;

public class TriggerItemBase : SceneItemBase, IItemTriggerListener
{
    public int TriggerID { get; set; }
    public bool Status { get; set; }

    protected override void SwitchON()
    {
        base.SwitchON();
        Status = true;

        EditMesh.Instance.BroadCastTrigger(TriggerID, Status);
    }

    protected override void SwitchOFF()
    {
        base.SwitchOFF();
        Status = false;

        EditMesh.Instance.BroadCastTrigger(TriggerID, Status);

    }

    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);

        var tridValue = values.Find(v => v.tag == "select_triggerid");
        // int.Parse throws if the value is not an integer.
        if (tridValue != null)
            TriggerID = int.Parse(tridValue.value);
    }

    public override void OnCreateEndAll()
    {
        base.OnCreateEndAll();
        EditMesh.Instance.SendCastTrigger(TriggerID, false);
    }

    public override bool OnDragCreate()
    {
        base.OnDragCreate();
        EditMesh.Instance.BroadCastTrigger(TriggerID, false);
        return true;
    }

}
