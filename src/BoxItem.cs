/*
 * Box tile that becomes dynamic on HoldOff. On HoldOn it turns static, makes every attached
 * collider solid, detaches from any parent and snaps back to its grid position with zero rotation.
 */
using UnityEngine;

public class BoxItem : SceneItemBase
{
    public Rigidbody2D rigidbidy;

    private void Start()
    {

    }

    private void Update()
    {

    }

    public override void HoldOff()
    {
        base.HoldOff();
        rigidbidy.bodyType = RigidbodyType2D.Dynamic;
    }

    public override void HoldOn()
    {
        base.HoldOn();
        rigidbidy.bodyType = RigidbodyType2D.Static;
        Collider2D[] colls = GetComponents<Collider2D>();
        for (int i = 0; colls != null && i < colls.Length; i++)
        {
            colls[i].isTrigger = false;
        }
        transform.parent = null;
        SetPos(mScenePos);
        SetRotate(0);
    }

}
