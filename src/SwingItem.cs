/*
 * Implements a swing whose rigidbodies are static after HoldOn and dynamic after HoldOff, so
 * physics moves the connected bodies only in the HoldOff state. UpdateParameter only defers to the
 * base.
 */
using UnityEngine;

public class SwingItem : SceneItemBase
{
    //物理碰撞
    public Rigidbody2D[] physicss;
    void Start()
    {

    }

    void Update()
    {

    }

    public override void HoldOff()
    {
        base.HoldOff();
        for (int i = 0; i < physicss.Length; i++)
        {
            physicss[i].bodyType = RigidbodyType2D.Dynamic;
        }
    }

    public override void HoldOn()
    {
        base.HoldOn();
        for (int i = 0; i < physicss.Length; i++)
        {
            physicss[i].bodyType = RigidbodyType2D.Static;
        }

    }
    protected override void UpdateParameter(System.Collections.Generic.List<MetaValue> values)
    {
        base.UpdateParameter(values);
    }
}
