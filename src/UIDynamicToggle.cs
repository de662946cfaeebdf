/*
 * Builds a group of mutually exclusive toggles under root, one per AddToggle call. Each toggle is
 * paired by position with a float in values, and the selection is reported as that float.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIDynamicToggle : UIDynamicBase
{

    public List<float> values = new List<float>();
    public Toggle[] m_Toggles;
    public Transform root;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void AddToggle(string tag, float value)
    {
        Toggle temp = (Instantiate(Resources.Load("UI/DynamicToggle") as GameObject)).GetComponent<Toggle>();
        temp.group = root.GetComponent<ToggleGroup>();
        temp.GetComponentInChildren<Text>().text = tag;
        RectTransform rext = temp.GetComponent<RectTransform>();

        rext.SetParent(root);
        rext.localPosition = Vector3.zero;
        rext.localScale = Vector3.one;

        values.Add(value);
        // Only the first toggle added under root starts switched on.
        if (root.childCount == 1)
            temp.isOn = true;

        // The array is refreshed after each add so that m_Toggles indexes line up with values,
        // provided root holds only these toggles.
        m_Toggles = root.GetComponentsInChildren<Toggle>();
    }
    public void SetTag(string tag)
    {
        GetComponentInChildren<Text>().text = tag;
    }
    public int GetSelectIndex()
    {
        // Returns the index of the last toggle found switched on, or 0 when none is.
        int index = 0;
        for (int i = 0; i < m_Toggles.Length; i++)
        {
            if (m_Toggles[i].isOn)
            {
                index = i;
            }
        }
        return index;
    }

    public override string GetSelectValue()
    {
        return values[GetSelectIndex()].ToString();
    }
    public override void SetValue(string value)
    {
        // The value must be one already added, because its index picks the toggle to switch on.
        int index = values.IndexOf(float.Parse(value));
        m_Toggles[index].isOn = true;

    }
    public override string GetTag()
    {
        return itemTag;
    }
}
