/*
 * Timer-driven trigger. While not held, Update switches it on after startTime seconds and off
 * again endTime seconds later, and repeats. A needle rotates in step with the timer, and the
 * sprite shows the current state.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneItemGaugeTrigger : TriggerItemBase
{
    private float startTime = 1;
    private float endTime = 1;
    float currentTime;
    
    public Transform point;
    public Sprite [] sprites;
    public SpriteRenderer spriteRenderer;
    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);
        MetaValue sTimerValue = values.Find((MetaValue v) => { return v.tag == "select_starttime"; });
        if (sTimerValue != null)
        {
            startTime = float.Parse(sTimerValue.value);
        }
        MetaValue eTimerValue = values.Find((MetaValue v) => { return v.tag == "select_endtime"; });
        if (eTimerValue != null)
        {
            endTime = float.Parse(eTimerValue.value);
        }
    }

    private void Update()
    {
        if (!isHold)
        {
            currentTime += Time.deltaTime;
            if (currentTime >= startTime)
            {
                Switch(true);
                // Negative time measures the on phase. With startTime 2 and endTime 1, it switches
                // on at 2 s and resets to -1; it switches off once the time passes 0 and switches
                // on again two seconds later.
                currentTime = -endTime;
            }
            if (currentTime > 0 && isTrigger)
            {
                Switch(false);
            }
        }
    }

    void StartTiming()
    {
        // Each frame turns the needle by 360/startTime times deltaTime, which gives one full turn
        // per phase if the callback runs every frame. It then does the same for endTime and
        // recurses until HoldOn stops the coroutines.
        StartCoroutine(HTimer.InTimingPa(startTime, (t1) => { point.Rotate(-Vector3.forward, (1f / startTime * Time.deltaTime) * 360); }, ()=> 
        {
            //转动时间段
            StartCoroutine(HTimer.InTimingPa(endTime, (t2) => { point.Rotate(-Vector3.forward, (1f / endTime * Time.deltaTime) * 360); }, () =>
            {
                StartTiming();
            }));
        }));
    }

    public override void HoldOff()
    {
        base.HoldOff();
        point.rotation = Quaternion.identity;
        currentTime = 0;
        StartTiming();
    }

    public override void HoldOn()
    {
        base.HoldOn();
        point.rotation = Quaternion.identity;
        currentTime = 0;
        StopAllCoroutines();
    }

    protected override void SwitchOFF()
    {
        base.SwitchOFF();
        spriteRenderer.sprite = sprites[0];
    }

    protected override void SwitchON()
    {
        base.SwitchON();
        spriteRenderer.sprite = sprites[1];
    }
}
