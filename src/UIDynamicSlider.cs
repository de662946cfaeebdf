/*
 * Turns a scrollbar into a stepped picker over the floats added with AddItem, each also shown as a
 * spawned text label, with count tracking the number of steps. Each value change is snapped
 * through HUIUtils, and the selected item is worked out from the scrollbar position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIDynamicSlider : UIDynamicBase
{
    public delegate void OnSliderValueChange();
    public Scrollbar scrollbar;
    public Text text;
    public Transform textRoot;
    private int count = 0;
    public List<float> Values;

    public void SetCount(int count)
    {
        this.count = count;
    }

    void Start()
    {
        scrollbar.onValueChanged.AddListener(OnValueChangeEvent);

    }
    private void OnDisable()
    {
        count = 0;
    }

    private void OnValueChangeEvent(float value)
    {
        //显示哪一个值
        float[] splitRang = HUIUtils.SplitNumToRange(count);
        float result = HUIUtils.LimitDistence(value, splitRang);
        scrollbar.value = result;
    }

    public void SetTag(string str)
    {
        text.text = str;
    }

    public void AddItem(float value)
    {
        count++;
        Text temp = (Instantiate(Resources.Load("UI/DynamicText") as GameObject)).GetComponent<Text>();
        temp.transform.SetParent(textRoot);
        RectTransform rect = temp.GetComponent<RectTransform>();
        rect.localPosition = Vector3.zero;
        rect.localScale = Vector3.one;
        temp.text = value.ToString();
        Values.Add(value);

    }
    void Update()
    {

    }
    public override string GetSelectValue()
    {
        // For example, with count 4: value 0.5 gives ceil(2) = 2, so index 1; value 1 gives index
        // 3; value 0 gives 0, which stays index 0.
        int position = Mathf.CeilToInt(count * scrollbar.value);
        int index = position > 0 ? position - 1 : position;
        return Values[index].ToString();
    }
    public override void SetValue(string value)
    {
        // This is the inverse mapping: with count 4, the item at index 2 sets the scrollbar to
        // 2/3, which reads back as ceil(2.67) = 3, so index 2.
        float range = Values.IndexOf(float.Parse(value)) / (float)(count-1);
        scrollbar.value = range;
    }
    public override string GetTag()
    {
        return itemTag;
    }
}
