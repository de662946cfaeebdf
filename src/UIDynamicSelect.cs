/*
 * Steps a float between min and max by a fixed interval using left and right buttons, wrapping
 * past either end, and repeats the step while a button is held. setMinMaxVlalue must run first to
 * set the range, the interval and a starting value of min.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDynamicSelect : UIDynamicBase
{
    float min;
    float max;
    float interval;
    float currentValue;

    float holdTime = 0;
    float nextHanldeTime = 0.25f;
    float handleCount = 0;

    public Text textTittle;
    public HUIButton leftButton;
    public HUIButton rightButton;
    public Text textInfo;
    void Start()
    {
        // A press steps once and resets the hold state, so each new hold starts again from the
        // one-second delay.
        leftButton.AddOnDownListener(()=>{
            HandleLeftButtonEvent();
            nextHanldeTime = 0.25f;
            holdTime = 0;
            handleCount = 0;
        });
        leftButton.AddOnClickListener(()=>{
            HoldButton(0);
        });

        rightButton.AddOnDownListener(()=> {
            HandleRightButtonEvent();
            nextHanldeTime = 0.25f;
            holdTime = 0;
            handleCount = 0;

        });
        rightButton.AddOnClickListener(()=>{
            HoldButton(1);
        });
    }

    void HandleLeftButtonEvent()
    {
        handleCount += 1;
        currentValue -= interval;
        // The value wraps: with min 0, max 10 and interval 2, stepping left from 0 gives -2, which
        // becomes 10.
        currentValue = currentValue < min ? max : currentValue;
        textInfo.text = currentValue.ToString();

    }

    void HandleRightButtonEvent()
    {
        handleCount += 1;
        currentValue += interval;
        currentValue = currentValue > max ? min : currentValue;
        textInfo.text = currentValue.ToString();

    }
    public void HoldButton(int witch)
    {

        // holdTime grows by Time.deltaTime on each call, so repeats happen only when the method is
        // called again and again. Once past one second, each step subtracts nextHanldeTime, which
        // drops holdTime back under 1; the next step comes when it passes 1 again. That gives a
        // step every 0.25 s at first, then every 0.1 s once handleCount reaches 4 (the press step
        // plus three repeats).
        holdTime += Time.deltaTime;
        if (holdTime > 1.0f)
        {
            if (holdTime > nextHanldeTime)
            {
                holdTime -= nextHanldeTime;
                if (witch == 0)
                {
                    HandleLeftButtonEvent();
                }
                else
                {
                    HandleRightButtonEvent();
                }
            }
            if (handleCount == 4)
            {
                nextHanldeTime = 0.1f;
            }
        }
    }
    public void HoldRightButton()
    {

    }
    public void HoldUpButton()
    {
        Debug.Log("弹起");

    }
    public void setMinMaxVlalue(float min, float max, float interval)
    {
        this.min = min;
        this.max = max;
        this.interval = interval;
        currentValue = min;
        textInfo.text = min.ToString();
    }
    public override string GetSelectValue()
    {
        return currentValue.ToString();
    }
    public void SetTag(string tag)
    {
        textTittle.text = tag;
    }
    public override string GetTag()
    {
        return itemTag;
    }

    public override void SetValue(string value)
    {
        float x = float.Parse(value);
        // A value outside min–max is ignored and the current value is kept.
        if (x >= min && x <= max)
        {
            currentValue = x;
            textInfo.text = currentValue.ToString();
        }
    }
}
