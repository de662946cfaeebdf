/*
 * Extends Toggle so that a value change either plays a UIAnimation or, when there is none or the
 * state is unchanged, shows or hides the children of the checkmark graphic. Start hooks value
 * changes and caches those children. Click and select each forward to a single callback set by
 * SetClickEvent and SetSelectEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// UI选择框
/// </summary>
public class HUIToggle : Toggle
{

    private Action<HUIToggle> onToggleClick;
    private Action<HUIToggle> onToggleSelect;
    private List<GameObject> checkMarkChilds;//存子物体

    private UIAnimation uiAnimation;//UI动画

    /// <summary>
    /// Starts at -1, which matches neither 0 nor 1, so the first value change on a toggle with an
    /// animation always plays it.
    /// </summary>
    private int currentValueStatus = -1;//当前状态
    protected override void Start()
    {
        base.Start();

        //添加事件监听
        onValueChanged.AddListener(OnValueChange);

        uiAnimation = GetComponent<UIAnimation>();
        checkMarkChilds = new List<GameObject>();
        // Only direct children of the toggle's graphic are collected, so graphic must be assigned
        // before Start.
        for (int i = 0; i < graphic.transform.childCount; i++)
        {
            checkMarkChilds.Add(graphic.transform.GetChild(i).gameObject);
        }
        // Plays the on animation at start without updating currentValueStatus.
        if (isOn)
        {
            if (uiAnimation != null)
                uiAnimation.Play(null, 1, false);
        }
    }
    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        if (onToggleClick != null)
            onToggleClick(this);
    }
    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);

        if (onToggleSelect != null)
            onToggleSelect(this);

    }
    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);
    }
    public void SetClickEvent(Action<HUIToggle> onClick)
    {
        // This is an assignment, not a subscription, so a new callback replaces the previous one.
        this.onToggleClick = onClick;
    }
    public void SetSelectEvent(Action<HUIToggle> onSelect)
    {
        this.onToggleSelect = onSelect;
    }
    //事件监听
    private void OnValueChange(bool value)
    {
        int status = value ? 1 : 0;

        // When the animation plays, the checkmark children are not toggled here.
        if (uiAnimation != null && status != currentValueStatus)
        {
            if (value)
            {
                currentValueStatus = 1;
                uiAnimation.Play(null, 1, false);
            }
            else
            {
                currentValueStatus = 0;
                uiAnimation.Play(null, 0, false);
            }
        }
        else//没有动画或状态未变时，直接切换子物体的激活状态
        {
            if (value)
            {
                DisplayMarkChilds();
            }
            else
            {
                HideMarkChilds();
            }
        }
    }
    private void HideMarkChilds()
    {
        // The list is null until Start builds it, so a call before then does nothing.
        if (checkMarkChilds == null) return;
        for (int i = 0; i < checkMarkChilds.Count; i++)
        {
            // Children with the same name as the graphic itself are skipped.
            if (checkMarkChilds[i].name != graphic.name)
            {
                checkMarkChilds[i].SetActive(false);
            }
        }
    }
    private void DisplayMarkChilds()
    {
        if (checkMarkChilds == null) return;
        for (int i = 0; i < checkMarkChilds.Count; i++)
        {
            if (checkMarkChilds[i].name != graphic.name)
            {
                checkMarkChilds[i].SetActive(true);
            }
        }
    }
}
