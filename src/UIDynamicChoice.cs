using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIDynamicChoice : UIDynamicBase
{

  List<float> values = new List<float>();
  List<string> Keys = new List<string>();
  private int count = 0;
  public Text textTittle;
  public HUIButton leftButton;
  public HUIButton rightButton;
  public Text textInfo;

  public void SetTag(string str)
  {
    textTittle.text = str;
  }

  public void PutValue(string key, float value)
  {
    Keys.Add(key);
    values.Add(value);

    textInfo.text = Keys[0];
  }

  public override string GetSelectValue()
  {
    return values[count].ToString();

  }
  public override string GetTag()
  {
    return itemTag;
  }
  public override void SetValue(string value)
  {
    count = values.IndexOf(float.Parse(value));
    textInfo.text = Keys[count];
  }
  void Start()
  {
    leftButton.AddOnDownListener(() =>
    {
        count--;
        count = (count < 0) ? values.Count - 1 : count;
        textInfo.text = Keys[count];
    });
    rightButton.AddOnDownListener(() =>
    {
        count++;
        count = (count >= values.Count) ? 0 : count;
        textInfo.text = Keys[count];
    });
  }

  void Update()
  {

  }
}
