/*
 * Makes a Unity scrollbar act as an itemCount-step selector. Each value change is snapped through
 * HUIUtils and turned into an integer status, which is reported only when it differs from the last
 * one reported.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HScrollBar : Scrollbar
{
    public int itemCount = 2;
    public System.Action<int> onSelectStatusChange;
    private int currentSelect = -1;
    private int selectStatus;

    protected override void Start()
    {
        base.Start();
        onValueChanged.AddListener(OnValueChange);
        // With itemCount 2 the handle covers 0.52 of the track.
        size = 1.04f / itemCount;
    }

    private void OnValueChange(float value)
    {
        float[] limitArr = HUIUtils.SplitNumToRange(itemCount);
        float limit = HUIUtils.LimitDistence(value, limitArr);
        int selectStatus = (int)(limit * itemCount);

        // Statuses above 1 drop by one: with itemCount 2, a limit of 1 gives 2, then 1.
        this.selectStatus = selectStatus > 1 ? selectStatus - 1 : selectStatus;

        Debug.Log("value->" + value);
        Debug.Log("limit->" + limit + this.selectStatus + this.selectStatus);

        if(onSelectStatusChange != null && currentSelect != this.selectStatus)
        {
            currentSelect = this.selectStatus;
            onSelectStatusChange(this.selectStatus);
        }

        this.value = limit;
    }

    public int GetSelectStatus()
    {
        return selectStatus;
    }

    public void SetSelectChangeListener(System.Action<int> listener)
    {
        onSelectStatusChange = listener;
    }


    public void SetSelectStatus(int value)
    {
        if (value >= itemCount || value < 0)
            return;

        // Index 1 of 3 items gives 0.5; the value setter raises onValueChanged, which recomputes
        // the status.
        this.value = (float)(value) / (itemCount - 1);
    }

    // Update is called once per frame
    void Update ()
    {
		
	}
}
