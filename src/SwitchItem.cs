/*
 * Implements a button twin item that passes its switch state to the linked otherTwinItem and
 * lowers its button object while pressed. A trigger stay switches it on, and an exit switches it
 * off and, once per press, plays the linked item's audio after casting it to DodgeGate.
 */
using UnityEngine;

public class SwitchItem : TwinItem
{
    public GameObject mButton;
    public SceneItemCollider sceneItemCollider;
    public float mbuttonOffsetY;
    bool isTriggerStay;
    Vector3 startPos;
    public float offsetY = 0.15f;

    bool isMoveOn = true;
    bool isMoveOff = true;

    void Update()
    {
    }


    void OnTrigger(GameObject obj)
    {
        Switch(true);
        isTriggerStay = false;
    }
    void OnTriggerOver(GameObject obj)
    {
        Switch(false);
        if (!isTriggerStay)
        {
            // isTriggerStay is cleared on every stay and set on the first exit, so the sound plays
            // once per press and release. The cast yields null unless the linked item is a
            // DodgeGate.
            isTriggerStay = true;
            (otherTwinItem as DodgeGate).PlayAudio();
        }
    }

    /// <summary>
    /// isMoveOn is only ever true here, so whenever a linked item exists the state is forwarded to
    /// it.
    /// </summary>
    public override void Switch(bool b)
    {
        base.Switch(b);
        if (otherTwinItem != null && isMoveOn)
        {
            otherTwinItem.Switch(b);
        }
    }

    protected override void Init()
    {
        startPos = mButton.transform.localPosition;
        base.Init();
        if (sceneItemCollider != null)
        {
            sceneItemCollider.SetTriggerStayEvent(OnTrigger);
            sceneItemCollider.SetTriggerExitEvent(OnTriggerOver);
        }
    }

    /// <summary>
    /// These overrides do not call the base. They switch the linked item again and only move the
    /// button.
    /// </summary>
    protected override void SwitchON()
    {
        otherTwinItem.Switch(true);
        mButton.transform.localPosition = startPos + new Vector3(0, -offsetY, 0);
    }

    public override void HoldOn()
    {
        base.HoldOn();
    }

    protected override void SwitchOFF()
    {
        otherTwinItem.Switch(false);
        mButton.transform.localPosition = startPos;
    }

    public override void SetPos(Vector2 pos)
    {
        base.SetPos(pos);
    }
}
