/*
 * Countdown receiver that shows the remaining seconds. When the count reaches zero, it flips
 * Status and broadcasts the new value through EditMesh under TriggerID. Switching on starts or
 * resumes the count, switching off pauses it by stopping coroutines, and HoldOn/HoldOff reset
 * everything to the configured time. With choice_handle set to 1 it restarts after each completion
 * and toggles Status every cycle; otherwise it completes once.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneItemDigitalGauge : ReceiverItemBase,IItemTriggerListener
{
    float currentcount;
    private  float countdown = 10;//预定倒数时间

    int handle;
    bool isCompleted;

    public TextMesh textMesh;
    public SpriteRenderer srenderer;
    public int TriggerID
    {
        get;
        set;
    }

    public bool Status
    {
        get;
        set;
    }


    public override void HoldOff()
    {
        base.HoldOff();
        textMesh.text = countdown + "";
        currentcount = countdown;
        isCompleted = false;
        Status = false;
        srenderer.color = Color.white;
       
        StopAllCoroutines();
    }

    public override void HoldOn()
    {
        base.HoldOn();
        textMesh.text = countdown + "";
        currentcount = countdown;
        isCompleted = false;
        Status = false;
        srenderer.color = Color.white;
       
        StopAllCoroutines();
    }

    protected override void UpdateParameter(List<MetaValue> values)
    {
        base.UpdateParameter(values);
        MetaValue tridValue = values.Find((MetaValue v) => { return v.tag == "select_triggerid"; });
        if (tridValue != null)
        {
            TriggerID = int.Parse(tridValue.value);
        }
        MetaValue timeValue = values.Find((MetaValue v) => { return v.tag == "select_time"; });
        if (timeValue != null)
        {
            // Also resets the display and the remaining time so that a new duration takes effect
            // at once.
            countdown = float.Parse(timeValue.value);
            textMesh.text = countdown + "";
            currentcount = countdown;
        }
        MetaValue handleValue = values.Find((MetaValue v) => { return v.tag == "choice_handle"; });
        if (handleValue != null)
        {
            handle = int.Parse(handleValue.value);
        }
    }

    protected override void Init()
    {
        base.Init();
    }

    protected override void SwitchON()
    {
        base.SwitchON();
        Debug.Log("开始计时");
        // After a one-shot count completes, switching on again does nothing until a hold clears
        // isCompleted.
        if (!isCompleted)
        {
            CountDown();
        }

    }

    protected override void SwitchOFF()
    {
        base.SwitchOFF();
        StopAllCoroutines();
    }
    private void CountDown()
    {
        StopAllCoroutines();
        // Starts from currentcount, which the tick callback keeps updated, so a count paused by
        // SwitchOFF resumes where it stopped.
        StartCoroutine(HTimer.IntervalTiming(currentcount, 1.0f, (t) =>
        {
            textMesh.text = t + "";
            currentcount = t;
        },
         () =>
         {
             CountDownCompleted();
         }));
    }

    private void CountDownCompleted()
    {
        Status = !Status;
        currentcount = countdown;
        EditMesh.Instance.BroadCastTrigger(TriggerID, Status);
        Debug.Log("计时结束" + handle);
        // Gray marks Status true; with handle 1 the broadcasts alternate true, false, true across
        // cycles.
        srenderer.color = Status ? Color.gray : Color.white;
        if (handle == 1)
        {

            CountDown();
        }
        else
        {
            isCompleted = true;
        }
    }

    public override void OnCreateEndAll()
    {
        base.OnCreateEndAll();
        EditMesh.Instance.SendCastTrigger(TriggerID,false);
    }

    public override bool OnDragCreate()
    {
        base.OnDragCreate();
        EditMesh.Instance.BroadCastTrigger(TriggerID, false);
        return true;
    }

}
