/*
 * Cycles through labeled float options with left and right buttons, wrapping at both ends, and
 * reports the chosen option's float as a string.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIDynamicChoice : UIDynamicBase
{

  List<float> values = new List<float>();
  List<string> Keys = new List<string>();
  private int index = 0;
  public Text textTittle;
  public HUIButton leftButton;
  public HUIButton rightButton;
  public Text textInfo;

  public void SetTag(string str)
  {
    textTittle.text = str;
  }

  /// <summary>
  /// Keys and values stay parallel by index, and each call resets the label to the first key.
  /// </summary>
  public void PutValue(string key, float value)
  {
    Keys.Add(key);
    values.Add(value);

    textInfo.text = Keys[0];
  }

  public override string GetSelectValue()
  {
    return values[index].ToString();

  }
  public override string GetTag()
  {
    return itemTag;
  }
  public override void SetValue(string value)
  {
    // The value must equal one added through PutValue, because its index in values selects the
    // label.
    index = values.IndexOf(float.Parse(value));
    textInfo.text = Keys[index];
  }
  void Start()
  {
    leftButton.AddOnDownListener(() =>
    {
        index--;
        // The index wraps, so stepping left from 0 jumps to the last option.
        index = (index < 0) ? values.Count - 1 : index;
        textInfo.text = Keys[index];
    });
    rightButton.AddOnDownListener(() =>
    {
        index++;
        index = (index >= values.Count) ? 0 : index;
        textInfo.text = Keys[index];
    });
  }

  void Update()
  {

  }
}
