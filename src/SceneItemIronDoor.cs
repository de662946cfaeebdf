/*
 * Twin door driven by Animator states: switching on plays the open animation and switching off
 * plays the close one.
 */
using UnityEngine;

public class SceneItemIronDoor : TwinItem
{
    public Animator gameObjectDoor;
    public Vector3 startPos;
    public Vector3 endPos;
    
   protected override void Init()
    {
        base.Init();
        // Starting true lets the Switch(false) calls in HoldOn and HoldOff reach SwitchOFF and
        // close the door.
        isTrigger = true;
    }

   public override void HoldOff()
   {
       base.HoldOff();
       isTrigger = true;
       Switch(false);
   }

   public override void HoldOn()
   {
       base.HoldOn();
       isTrigger = true;
       Switch(false);
   }

    protected override void SwitchOFF()
    {
        base.SwitchOFF();
        gameObjectDoor.Play("ironDoorClose");
        Debug.Log(metaKey + "------");
    }

    protected override void SwitchON()
    {
        base.SwitchON();
        Debug.Log(metaKey + "++++++");
        gameObjectDoor.Play("ironDoorOpen");
        
    }
    
    /// <summary>
    /// Also destroys the linked twin, so removing one half removes the pair.
    /// </summary>
    public override void DestroyItem()
    {
        OnReset();
        EditMesh.Instance.RemoveSceneItem(this);
        if (otherTwinItem != null)
        {
            otherTwinItem.DestroyItem();
        }
    }
}
