/*
 * Twin ball that is static while held and dynamic otherwise. When switched on it becomes heavy,
 * with gravity 15 and mass 7, against 1.3 and 1 when off.
 */
using UnityEngine;

public class SceneItemSwitchBall : TwinItem
{
    public Sprite[] ballSprires;
    public Rigidbody2D rigidbodyball;
    void Start()
    {
        isTrigger = false;
    }

    public override void HoldOff()
    {
        base.HoldOff();
        rigidbodyball.bodyType = RigidbodyType2D.Dynamic;
    }

    public override void HoldOn()
    {
        base.HoldOn();
        rigidbodyball.bodyType = RigidbodyType2D.Static;
        // Detaches from any parent and snaps back to its stored grid position; the one-argument
        // SetPos also marks the edit mesh unsaved.
        transform.parent = null;
        SetPos(mScenePos);
        Switch(false);
    }

    protected override void SwitchOFF()
    {
        base.SwitchOFF();
        GetComponentInChildren<SpriteRenderer>().sprite = ballSprires[0];
        rigidbodyball.gravityScale = 1.3f;
        rigidbodyball.mass = 1;
    }

    protected override void SwitchON()
    {
        base.SwitchON();
        GetComponentInChildren<SpriteRenderer>().sprite = ballSprires[1];
        rigidbodyball.gravityScale = 15;
        rigidbodyball.mass = 7;
    }
    /// <summary>
    /// Removing the ball also removes its twin.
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
