/*
 * Scene item that only forwards OnDragCreate to the base class and adds no behaviour.
 */
using UnityEngine;

public class DodgeGateDoorFour : SceneItemBase
{
    public override bool OnDragCreate()
    {
        return base.OnDragCreate();
    }
}
