/*
 * Breakable stone that stays visible while switched off and deactivates its GameObject when
 * switched on; HoldOn and HoldOff both switch it off, which restores it.
 */
using UnityEngine;

public class SceneItemBrokenStone : SceneItemBase 
{
    protected override void Init()
    {
        base.Init();
    }

    public override void HoldOff()
    {
        base.HoldOff();
        Switch(false);
    }

    public override void HoldOn()
    {
        base.HoldOn();
        Switch(false);

    }

    protected override void SwitchOFF()
    {
        base.SwitchOFF();
        this.gameObject.SetActive(true);
    }

    protected override void SwitchON()
    {
        base.SwitchON();
        this.gameObject.SetActive(false);
    }
}
