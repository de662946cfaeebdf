/*
 * Base for items switched on or off by ReceiveMessage, which passes the value to Switch. The
 * edited receive ID and status are read in UpdateParameter. After a status edit, and on HoldOn, it
 * calls EditMesh.SendCastTrigger with its receive ID and false.
 */
using System.Collections.Generic;

public class ReceiverItemBase : SceneItemBase, IItemReceiverListener
{
    public int receiveID = 0;

    public int ReceiveID
    {
        get { return receiveID; }
        set { receiveID = value; }
    }
 public ReceiveStatus receiveStatus;
    public ReceiveStatus ReceiveStatus
    {
      
        get { return receiveStatus; }
        set { receiveStatus = value; }
    }

    public void ReceiveMessage(int receiveID, bool value)
    {
        // The receiveID argument is not compared; the on or off value goes straight to Switch.
        Switch(value);
    }

    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);
        MetaValue metaValue = values.Find(v => v.tag == "select_receiveid");
        if (metaValue != null)
        {
            ReceiveID = int.Parse(metaValue.value);
        }

        MetaValue metaValue1 = values.Find(v => v.tag == "choice_receivestatus");
        if (metaValue1 != null)
        {
            // Choices 0 to 5 map in order to the six statuses; any other number keeps the current
            // status, though the trigger call below still runs.
            switch (int.Parse(metaValue1.value))
            {
                case 0:
                    ReceiveStatus = ReceiveStatus.AllActive;
                    break;
                case 1:
                    ReceiveStatus = ReceiveStatus.AnyActive;
                    break;
                case 2:
                    ReceiveStatus = ReceiveStatus.SingleActive;
                    break;
                case 3:
                    ReceiveStatus = ReceiveStatus.SingleUnactive;
                    break;
                case 4:
                    ReceiveStatus = ReceiveStatus.AllUnactive;
                    break;
                case 5:
                    ReceiveStatus = ReceiveStatus.AnyUnactive;
                    break;
            }
            EditMesh.Instance.SendCastTrigger(ReceiveID,false);
        }
    }

    public override void HoldOn()
    {
        base.HoldOn();
        EditMesh.Instance.SendCastTrigger(ReceiveID,false);
    }
    public override bool OnDragCreate()
    {
        return base.OnDragCreate();
    }
}
