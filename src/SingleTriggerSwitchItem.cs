/*
 * Implements a pressure button that switches on while something stays in its trigger, pushing the
 * button object down by offsetY. It switches off on exit and returns the button to its recorded
 * rest position. Init records that position and wires the stay and exit events.
 */
using UnityEngine;

public class SingleTriggerSwitchItem : TriggerItemBase
{
    public GameObject mButton;
    public SceneItemCollider sceneItemCollider;
    public float mbuttonOffsetY;
    bool isTriggerStay;
    Vector3 startPos;
    public float offsetY = 0.15f;

    bool isMoveOn = true;
    bool isMoveOff = true;

    void OnTrigger(GameObject obj)
    {
        // Registered as the stay handler, so it runs repeatedly while an object remains inside,
        // and Switch(true) is called each time.
        Switch(true);
        isTriggerStay = false;
    }
    void OnTriggerOver(GameObject obj)
    {
        Switch(false);
        if (!isTriggerStay)
        {
            isTriggerStay = true;
        }
    }

 
    protected override void Init()
    {
        // startPos has to be recorded before SwitchON or SwitchOFF first runs, because both place
        // the button relative to it.
        startPos = mButton.transform.localPosition;
        base.Init();
        if (sceneItemCollider != null)
        {
            sceneItemCollider.SetTriggerStayEvent(OnTrigger);
            sceneItemCollider.SetTriggerExitEvent(OnTriggerOver);
        }
    }

    protected override void SwitchON()
    {
        base.SwitchON();
        // With the default offsetY of 0.15, the pressed button sits 0.15 units below its rest
        // local position.
        mButton.transform.localPosition = startPos + new Vector3(0, -offsetY, 0);
    }

    public override void HoldOn()
    {
        base.HoldOn();
    }

    protected override void SwitchOFF()
    {
        base.SwitchOFF();
        mButton.transform.localPosition = startPos;
    }
}
