/*
 * Inverse iron door: clearing isTrigger and then calling Switch(true) opens it on both HoldOn and
 * HoldOff.
 */
using UnityEngine;

public class SceneItemSubIronDoor : SceneItemIronDoor
{
    protected override void Init()
    {
        isTrigger = false;
    }

    public override void HoldOff()
    {
        isTrigger = false;
        Switch(true);
    }

    public override void HoldOn()
    {
        isTrigger = false;
        Switch(true);
    }
}
