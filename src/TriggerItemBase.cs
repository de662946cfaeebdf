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

        var tridID = values.Find(v => v.tag == "select_triggerid");
        if (tridID != null)
            TriggerID = int.Parse(tridID.value);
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
