/*
 * Edit-mode item bar. AddAndShow picks a top-level type and filters the scene item charts loaded
 * in InitData. It either lists those charts directly or shows sub-type toggles, whose selection
 * lists the matching sub-type. Each listed item reports clicks to the registered
 * IEditButtonListener; the clicked item is highlighted and the rest revert to the disabled colour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIEditBar : UIPanel {

    public GameObject item;
    public Transform content;
    public RectTransform contentRect;
    public UIListView list;

    public Color selectColor;
    public Color disableColor;

    List<SceneItemChart> charts = new List<SceneItemChart>();

    UIToggleRoot toggleRoot;
    int current = -1;
    protected override void OnCreate() {
        base.OnCreate();
        toggleRoot = GetComponentInChildren<UIToggleRoot>();
        // Filters by the type held in current, so AddAndShow must set current before a toggle is
        // selected. The toggle index is compared directly with subType.
        toggleRoot.SetToggleSelect((index) => {
            list.ClearItems();
            List<SceneItemChart> typeCharts = charts.FindAll((v1) => {
                return v1.type == current;
            });
            List<SceneItemChart> subTypeCharts = typeCharts.FindAll((v1) => {
                return v1.subType == index;
            });
            for(int i = 0; i < subTypeCharts.Count; i ++) {
                AddItem(subTypeCharts[i]);
            }
        });
        toggleRoot.Init();

        HideSubType();

        InitData();

        // Replaces any inspector value with a fixed grey of 126,126,140 out of 255.
        selectColor = new Color(126.0f / 255, 126.0f / 255, 140.0f / 255, 1
            );

    }

    protected override void OnDisplay() {
        base.OnDisplay();
        
    }
    IEditButtonListener editButtonListener;
    public void SetEditButtonListener(IEditButtonListener listener) {
        this.editButtonListener = listener;
    }

    /// <summary>
    /// 隐藏子菜单的按键
    /// </summary>
    private void HideSubType() {
        toggleRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示子菜单的按键
    /// </summary>
    private void ShowSubType() {
        toggleRoot.gameObject.SetActive(true);
    }

    Vector2 defaultSize;
    /// <summary>
    /// 加载默认数据
    /// </summary>
    private void InitData() {
        charts = ChartManager.Instance.GetSceneItemChart();
        defaultSize = contentRect.sizeDelta;
        list.Init();
    }


    /// <summary>
    /// 添加并且显示
    /// </summary>
    /// <param name="intType"></param>
    public void AddAndShow(int intType) {
        // The edit status is set even for a repeat call. Asking again for the current type returns
        // without rebuilding the list.
        SceneEditController.status = EditStatus.SelectWindow;
        if (intType == current) {
            return;
        }else {
            current = intType;
            // Switching type drops any scene item selected under the previous type.
            SceneEditController.Instance.CancleSelectItem();
        }

        list.ClearItems();

        Display();
        List<SceneItemChart> typeCharts = charts.FindAll((v1) => {
            return v1.type == intType;
        });
        List<SceneItemChart> subTypeCharts = typeCharts.FindAll((v1) => {
            return v1.subType == 1;
        });

        // A type counts as having sub-types when any of its charts has subType 1. Toggle 0 is then
        // selected and listing is left to the toggle callback; otherwise every chart of the type
        // is added.
        if (subTypeCharts.Count > 0) {
            ShowSubType();
            toggleRoot.SelectToggle(0);
            Debug.LogError(intType);
        }
        else {
            HideSubType();
            for (int i = 0; i < typeCharts.Count; i++) {
                AddItem(typeCharts[i]);
            }
        }

    }


    private void AddItem(SceneItemChart info) {
        // Charts of type 0 are never listed.
        if (info.type == 0) return;
        UISceneItem image = list.AddItem(-1, false).GetComponent<UISceneItem>();
        image.SetItemInfo(info);
        image.onPointDownEvent = OnButtonClick;

        // New items start in the disabled colour; only a click turns one to selectColor.
        image.GetComponent<Image>().color = disableColor;

    }

    public void OnButtonClick(UISceneItem sceneItem) {
        // With no listener registered, a click changes no colours and no isClick flags.
        if (editButtonListener != null) {
            editButtonListener.OnUISceneItemClick(sceneItem);
            sceneItem.GetComponent<Image>().color = selectColor;
            List < GameObject > items = list.Tolist();
            foreach (GameObject g in items) {
                UISceneItem otherItem = g.GetComponent<UISceneItem>();
                if (sceneItem != otherItem) {
                    otherItem.GetComponent<Image>().color = disableColor;
                    otherItem.isClick = false;
                }
            }
        }
    }
    /// <summary>
    /// Resets every listed item to the disabled colour and clears its click flag.
    /// </summary>
    public void ClearSelectStatus() {
        List<GameObject> items = list.Tolist();
        foreach (GameObject g in items) {
            UISceneItem sceneItem = g.GetComponent<UISceneItem>();
            sceneItem.GetComponent<Image>().color = disableColor;
            sceneItem.isClick = false;
        }
    }

}
