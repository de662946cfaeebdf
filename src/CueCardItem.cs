/*
 * Scene item whose overrides only call the base class and whose Start and Update methods are
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class CueCardItem : SceneItemBase
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    public override void HoldOff()
    {
        base.HoldOff();
    }

    public override void HoldOn()
    {
        base.HoldOn();
    }

    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);
    }
}
