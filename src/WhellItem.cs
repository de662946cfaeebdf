/*
 * Drives two rotating parts: HoldOn stops their turning and HoldOff starts it. Parameters give the
 * pair opposite z-axis directions and make the first part turn at half the second's speed.
 */
using System.Collections.Generic;
using UnityEngine;

public class WhellItem : SceneItemBase
{
    public HRotateItem[] rotateItems;
    private void Start()
    {

    }

    private void Update()
    {

    }

    public override void HoldOff()
    {
        base.HoldOff();
        for (int i = 0; i < rotateItems.Length; i++)
        {
            rotateItems[i].IsTrun = true;
        }
    }

    public override void HoldOn()
    {
        base.HoldOn();
        for (int i = 0; i < rotateItems.Length; i++)
        {
            rotateItems[i].IsTrun = false;
        }
    }

    protected override void UpdateParameter(List<MetaValue> values)
    {
        Debug.Log("你好");
        base.UpdateParameter(values);
        var dir = values.Find(v1 => v1.tag == "toggle_direction");

        if (dir != null)
        {         
            // The value is negated for part 0 and part 1 gets the reverse: a value of 1 gives -1
            // and 1.
            rotateItems[0].axis.z = -float.Parse(dir.value);
            rotateItems[1].axis.z = -rotateItems[0].axis.z;
        }

        var speed = values.Find(v1 => v1.tag == "toggle_speed");
        if (speed != null)
        {
            // A speed of 6 gives 6 for part 1 and 3 for part 0. The array needs at least two
            // entries.
            rotateItems[1].speed = float.Parse(speed.value);
            rotateItems[0].speed = rotateItems[1].speed/2;
        }
    }

}
