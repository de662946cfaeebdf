/*
 * Collects the HUIToggle children and coordinates their selection by toggleType. Start runs Init,
 * which rebuilds m_Toggles and resets lastSelectIndex, then InitToggleGroup, which applies the
 * type's starting selection and wires each toggle's click to OnToggleClickEvent. Clicks that
 * change the selected index are reported through the SetToggleSelect callback, and the clicked
 * toggle is then flipped to keep the count between minSelect and maxSelect. OnEnable re-collects
 * the list when enableRefresh is set but does not rewire the toggles.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ToggleGroup))]
public class UIToggleRoot : MonoBehaviour
{
    public  ToggleType toggleType = ToggleType.Multiterm;
    public List<HUIToggle> m_Toggles;

    private System.Action<int> onToggleSelect;

    /// <summary>
    /// Starts at -1, which GetSelectIndex never returns, so the first click after Init is always
    /// reported.
    /// </summary>
    private int lastSelectIndex = -1;

    public bool enableRefresh = true;

   /// <summary>
   /// Assigned only in InitToggleGroup, so AddToggleItem called before Start sets a null group.
   /// </summary>
   ToggleGroup group;

    public int minSelect = 0;

    public int maxSelect = 0;

    void Start()
    {
        Init();

        InitToggleGroup();
    }

    void OnEnable()
    {
        if (enableRefresh)
        {
            Init();
        }
    }

    public void Init()
    {
        m_Toggles = GetComponentsInChildren<HUIToggle>().ToList<HUIToggle>();
        lastSelectIndex = -1;
    }

    void InitToggleGroup()
    {
        //just dynamic toggle group need this
        group = GetComponent<ToggleGroup>();
        switch (toggleType)
        {
            case ToggleType.Multiterm:
                // Requires minSelect to be no larger than the number of toggles.
                for (int i = 0; i < minSelect; i++)
                {
                    m_Toggles[i].isOn = true;
                }
                break;
            case ToggleType.Radio:
                for (int i = 0; i < m_Toggles.Count; i++)
                {
                    m_Toggles[i].group = group;
                }

                // Radio toggles join the ToggleGroup, and if none is on, the first is turned on so
                // the set starts with a selection.
                if (m_Toggles.Count > 0 && GetSelectCount() <= 0)
                {
                    m_Toggles[0].isOn = true;
                }
                break;
            case ToggleType.CheckBox:
                break;
        }

        //every toogle set click and select method
        for (int i = 0; i < m_Toggles.Count; i++)
        {
            m_Toggles[i].SetClickEvent(OnToggleClickEvent);
            m_Toggles[i].SetSelectEvent(OnToggleSelectEvent);
        }
    }

    void Update()
    {

    }

    /// <summary>
    /// Joins the group, moves the toggle under this object at its origin and turns it on; only the
    /// click event is wired, not the select event.
    /// </summary>
    public void AddToggleItem(HUIToggle toggle)
    {
        m_Toggles.Add(toggle);
        toggle.group = group;
        InitToggleRect(toggle);
        toggle.isOn = true;
    }

    void InitToggleRect(HUIToggle toggle)
    {
        RectTransform rectTransform = toggle.GetComponent<RectTransform>();
        rectTransform.SetParent(transform);
        rectTransform.localPosition = Vector3.zero;
        rectTransform.localScale = Vector3.one;

        toggle.SetClickEvent(OnToggleClickEvent);
    }

    /// <summary>
    /// Returns the index of the last toggle that is on, or 0 when none is; toggles 1 and 3 on gives
    /// 3, and 0 means either none or the first.
    /// </summary>
    public int GetSelectIndex()
    {
        int index = 0;
        for (int i = 0; i < m_Toggles.Count; i++)
        {
            if (m_Toggles[i].isOn)
            {
                index = i;
            }
        }
        return index;
    }

    public int GetSelectCount()
    {
        int selecCount = 0;
        for (int i = 0; i < m_Toggles.Count; i++)
        {
            if (m_Toggles[i].isOn)
            {
                selecCount++;
            }
        }
        return selecCount;
    }

    public int[] GetSelectIndexs()
    {
        List<int> indexs = new List<int>();
        for (int i = 0; i < m_Toggles.Count; i++)
        {
            if (m_Toggles[i].isOn)
            {
                indexs.Add(i);
            }
        }
        return indexs.ToArray();
    }

    /// <summary>
    /// Ignores out-of-range indexes; SetToggleIndex does the same without firing the callback.
    /// </summary>
    public void SelectToggle(int index)
    {
        if (index >= 0 && index < m_Toggles.Count)
        {
            m_Toggles[index].isOn = true;
            lastSelectIndex = index;
            if (onToggleSelect != null)
            {
                onToggleSelect(index);
            }
        }
    }

    public void SetToggleIndex(int index)
    {
        if (index >= 0 && index < m_Toggles.Count)
        {
            m_Toggles[index].isOn = true;
            lastSelectIndex = index;
        }
    }

    public void OnToggleClickEvent(HUIToggle toggle)
    {
        // If the last selected toggle has not changed, the click returns here, skipping the
        // callback and the min and max checks.
        if (lastSelectIndex != GetSelectIndex())
        {
            lastSelectIndex = GetSelectIndex();
        }
        else
        {
            return;
        }
        if (onToggleSelect != null)
        {
            onToggleSelect(lastSelectIndex);
        }

        // These run after the callback has already reported the index and flip only the clicked
        // toggle; with maxSelect 0, any click that leaves a toggle on sets the clicked one off.
        if (GetSelectCount() < minSelect)
        {
            toggle.isOn = true;
        }
        if (GetSelectCount() > maxSelect)
        {
            toggle.isOn = false;
        }
    }

    public void OnToggleSelectEvent(HUIToggle toggle)
    {
    }

    public void SetToggleSelect(System.Action<int> onSelect)
    {
        onToggleSelect = onSelect;
    }


    /// <summary>
    /// Returns the last interactable toggle's index, or -1 when none is interactable.
    /// </summary>
    public int GetFreeToggleIndex()
    {
        int index = -1;
        for (int i = 0; i < m_Toggles.Count; i++)
        {
            if (m_Toggles[i].interactable)
            {
                index = i;
            }
        }
        return index;
    }

    /// <summary>
    /// Acts only in Multiterm mode; indexes at or past the count are skipped here, negatives by
    /// SelectToggle's range check, and each selection fires the callback.
    /// </summary>
    public void SelectToggles(int[] indexs)
    {
        if (toggleType == ToggleType.Multiterm)
        {
            for (int i = 0; i < indexs.Length; i++)
            {
                if (indexs[i] < m_Toggles.Count)
                {
                    SelectToggle(indexs[i]);
                }
            }
        }
    }
}

public class UIToggleGroup : ToggleGroup
{


}
