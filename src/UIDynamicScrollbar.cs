/*
 * Maps a 0–1 slider onto the min–max range set by InitValues, and shows the offset from min as a
 * whole-number angle.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDynamicScrollbar : UIDynamicBase
{
    public Text text;
    public Slider slider;

    public Text textMinValue;
    public Text textMaxValue;
    public Text currentAngleText;
    float min;float max;
    public void InitValues(float min, float max)
    {
        this.min = min;
        this.max = max;
        textMinValue.text = min.ToString();
        textMaxValue.text = max.ToString();
        currentAngleText.text = "当前角度：" + 0;
    }

    public override string GetSelectValue()
    {
        // For example, with min 10, max 90 and the slider at 0.5, the angle is 40, the label shows
        // 40 and the returned value is "50". SetValue("50") reverses this to (50−10)/80 = 0.5.
        float angle = slider.value * (max - min);

        currentAngleText.text = "当前角度：" + (int)angle;
        return (min + angle).ToString();
    }
    public void SetTitle(string title)
    {
        text.text = title;
    }
    public override string GetTag()
    {
        return itemTag;
    }

    public override void SetValue(string value)
    {
        float result = (float.Parse(value) - min)/(max-min);
        slider.value = result;
        currentAngleText.text = "当前角度：" + (int)(float.Parse(value) - min);

    }

}
