/*
 * Implements a lever that toggles whenever anything enters its trigger, with a 0.6-second cooldown
 * between toggles. Each toggle rotates gan by 90 degrees and passes the new state to the linked
 * item, whose DodgeGate audio is then played. HoldOn forces the lever off and clears the cooldown.
 */
using UnityEngine;

public class SwitchOneItem : TwinItem
{
    public Transform gan;
    public SceneItemCollider mCollider;
    public Animator animator_flower;
    bool isSwitch;

    bool isPlay = true;
    void Start()
    {
        mCollider.SetTriggerEnterEvent(OnTriggerOtherEnter);
    }
    void OnTriggerOtherEnter(GameObject other)
    {
        if (isPlay)
        {
            // isPlay acts as the cooldown flag, so further entries are ignored until the
            // 0.6-second timer sets it back.
            isPlay = false;
            Switch(!isTrigger);
            StartCoroutine(HTimer.Timing(0.6f, () =>
           {
               isPlay = true;
           }));
        }
    }

    void OnTriggerOtherExit(GameObject other)
    {
       
    }
    
    void Update()
    {

    }

    public override void HoldOff()
    {
        base.HoldOff();
        isSwitch = false;
        isPlay = true;
    }

    public override void HoldOn()
    {
        base.HoldOn();
        Switch(false);
        isPlay = true;
    }

    protected override void SwitchOFF()
    {
        base.SwitchOFF();
        // Off rotates forward and on rotates back by the same 90 degrees, so alternating toggles
        // return gan to its starting angle.
        gan.transform.Rotate(Vector3.forward, 90, Space.Self);
    }

    protected override void SwitchON()
    {
        base.SwitchON();
        gan.transform.Rotate(Vector3.back, 90, Space.Self);
    }
    public override void Switch(bool b)
    {
        base.Switch(b);
        // The linked item receives the same state, and the cast means its audio is played only if
        // it is a DodgeGate.
        if (otherTwinItem)
        {
            otherTwinItem.Switch(b);
            (otherTwinItem as DodgeGate).PlayAudio();
        }
    }
}
