/*
 * Spins rotateObj about the z axis after HoldOff and stops it on HoldOn, resetting it to no
 * rotation. The direction sign and integer speed come from UpdateParameter.
 */
using System.Collections.Generic;
using UnityEngine;

public class RotateWoodItem : SceneItemBase
{
    public GameObject rotateObj;
    private int rotateDirection = 1;
    private int speed = 1;
    private bool isRotate;

    private void Update()
    {
        if (isRotate)
        {
            // Speed is scaled to degrees per second, so 2 gives 60; a direction of -1 reverses the
            // spin.
            rotateObj.transform.Rotate(Vector3.back * rotateDirection, speed * 30 * Time.deltaTime);
        }
    }

    protected override void Init()
    {
        base.Init();
    }

    public override void HoldOff()
    {
        base.HoldOff();
        isRotate = true;
    }

    public override void HoldOn()
    {
        base.HoldOn();
        rotateObj.transform.rotation = Quaternion.identity;
        isRotate = false;
    }

    public override void OnCreate()
    {
        base.OnCreate();
    }

    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);
        MetaValue metaValue = values.Find(v1 => v1.tag == "toggle_direction");
        if (metaValue != null)
        {
            rotateDirection = int.Parse(metaValue.value);
        }

        MetaValue metaValue1 = values.Find(v1 => v1.tag == "toggle_speed");
        if (metaValue1 != null)
        {
            // int.Parse accepts only whole numbers, so a value such as "1.5" throws here.
            speed = int.Parse(metaValue1.value);
        }
    }
}
