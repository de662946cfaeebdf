/*
 * Builds an editing panel for one or more selected scene items. ShowDynamicWindow clears the
 * previous panel and looks up the SceneItemMeta rows for the first item's ID. It creates one
 * control per row, chosen by a keyword in meta_key, then appends an OK button, sizes the root and
 * preloads the first item's saved values. On OK, input fields are validated, then each control's
 * tag and value are written to every selected item before the window shuts; scrollbars also write
 * live. itemMetas is loaded in Start, so Start must run before ShowDynamicWindow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIDynamicWindow : HWindowBase {

    /// <summary>
    /// Holds a copy of the list passed to ShowDynamicWindow, so later changes to the caller's list
    /// do not change which items get written.
    /// </summary>
    List<SceneItemBase> currentItems = new List<SceneItemBase>();
    /// <summary>
    /// Holds the controls of the current panel in meta-row order; it is used to match saved values
    /// by tag and to write values on OK.
    /// </summary>
    List<UIDynamicBase> uidynamicBases = new List<UIDynamicBase>();
    List<SceneItemMeta> itemMetas;

    public Transform root;

    // Use this for initialization
    void Start () {
        itemMetas = TableFileReader.Instance.LoadToBean<SceneItemMeta>(typeof(SceneItemMeta));
    }
    
    protected override void OnWindowEnable()
    {
        base.OnWindowEnable();
    }

    protected override void OnWindowDisable()
    {
        base.OnWindowDisable();
        ClearWindow();
    }

    /// <summary>
    /// Removes the OK row by destroying the parent of the first Button under root. Then it destroys
    /// every dynamic control and empties both lists; Destroy only takes effect at the end of the
    /// frame.
    /// </summary>
    void ClearWindow() {
        if (root.GetComponentInChildren<Button>() != null)
        {
            Destroy(root.GetComponentInChildren<Button>().transform.parent.gameObject); ;
        }
        for (int i = 0; i < uidynamicBases.Count; i++)
        {
            Destroy(uidynamicBases[i].gameObject);
        }
        uidynamicBases.Clear();
        currentItems.Clear();
    }
    public void ShowDynamicWindow(List<SceneItemBase> items) {
        Display();
        ClearWindow();
        if (items == null || items.Count == 0) {
            Shut();
            return;
        }
        // Only the first item's ID selects the meta rows, so every item passed in gets that item's
        // set of controls.
        string key = items[0].ID;
        List<SceneItemMeta> metas = itemMetas.FindAll((v1) => v1.item_id == key);
        for (int i = 0; i < metas.Count; i++)
        {
            DynamicCreate(metas[i]);
        }
        AddEndButton();
        float size = root.GetComponent<GridLayoutGroup>().cellSize.y;//获取cell的Y轴大小
        int rows = uidynamicBases.Count + 1;//参数行与确定按钮（旧行销毁到帧末才移出root）
        RectTransform rect = root.GetComponent<RectTransform>();
        // Height is cell height times rows: three controls with a 60-unit cell give 4 × 60 = 240.
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, size * rows);

        SceneItemBase[] tmp = new SceneItemBase[items.Count];
        items.CopyTo(tmp);
        currentItems = tmp.ToList<SceneItemBase>();
        // Saved values are read from the first item only; each is matched to a control by tag, and
        // tags with no control are skipped.
        List<MetaValue> mvalues = currentItems[0].sceneItemInfos.metas;
        if (mvalues != null)
        {
            for (int i = 0; i < mvalues.Count; i++)
            {
                UIDynamicBase udb = uidynamicBases.Find((v1) => v1.GetTag() == mvalues[i].tag);
                if (udb != null)
                {
                    udb.SetValue(mvalues[i].value);
                }
            }
        }
        Debug.Log(currentItems.Count + "==");
    }

    void AddEndButton() {
        GameObject buttonBack = GameObject.Instantiate(Resources.Load("UI/Button/Button_OK") as GameObject);
        RectTransform rect = buttonBack.GetComponent<RectTransform>();
        rect.transform.SetParent(root);
        // Position and scale are reset after SetParent, which keeps world values by default, so
        // the grid layout places the row at unit scale.
        rect.localPosition = Vector3.zero;
        rect.localScale = Vector3.one;
        Button saveButton = buttonBack.GetComponentInChildren<Button>();
        saveButton.onClick.AddListener(OnButtonClick);
    }

    // Update is called once per frame
    void Update () {
	}

    void DynamicCreate(SceneItemMeta meta) {
        // meta_key is matched by substring in this order, so a key containing both "toggle" and
        // "slider" becomes a toggle; a key matching none creates no control.
        if (meta.meta_key.Contains("toggle"))
        {
            UIDynamicToggle dynamicToggle = GameObject.Instantiate(Resources.Load("UI/UIDynamicToggle") as GameObject).GetComponent<UIDynamicToggle>();
            dynamicToggle.transform.SetParent(root);
            RectTransform rect = dynamicToggle.GetComponent<RectTransform>();
            rect.localPosition = Vector3.zero;
            rect.localScale = Vector3.one;
            // meta_value is parsed into tag/value pairs, and each value must parse as a float.
            List<MetaValue> values = TableFileReader.Instance.GetCurrentAnalystd().Convert2List(typeof(List<MetaValue>), meta.meta_value) as List<MetaValue>;
            for (int i = 0; i < values.Count;i++ ) {
                dynamicToggle.AddToggle(values[i].tag, float.Parse(values[i].value));
            }
            // meta_value2 becomes the control's tag, which later keys the writes to items;
            // meta_key is kept as itemTag.
            dynamicToggle.SetTag(meta.meta_value2);
            dynamicToggle.itemTag = meta.meta_key;
            uidynamicBases.Add(dynamicToggle);
        }
        else if (meta.meta_key.Contains("slider"))
        {
            UIDynamicSlider dynamicSlider = GameObject.Instantiate(Resources.Load("UI/DynamicSlider") as GameObject).GetComponent<UIDynamicSlider>();
            dynamicSlider.transform.SetParent(root);
            RectTransform rect = dynamicSlider.GetComponent<RectTransform>();
            rect.localPosition = Vector3.zero;
            rect.localScale = Vector3.one;
            List<float> values = TableFileReader.Instance.GetCurrentAnalystd().Convert2List(typeof(List<float>), meta.meta_value) as List<float>;
            for (int i = 0; i < values.Count; i++)
            {
                dynamicSlider.AddItem(values[i]);
            }
            dynamicSlider.SetTag(meta.meta_value2);
            dynamicSlider.itemTag = meta.meta_key;
            uidynamicBases.Add(dynamicSlider);
        }
        else if (meta.meta_key.Contains("input"))
        {
            UIDynamicInput dynamicInput = GameObject.Instantiate(Resources.Load("UI/DynamicInput") as GameObject).GetComponent<UIDynamicInput>();
            dynamicInput.transform.SetParent(root);
            RectTransform rect = dynamicInput.GetComponent<RectTransform>();
            rect.localPosition = Vector3.zero;
            rect.localScale = Vector3.one;
            dynamicInput.text_title.text = meta.meta_value2;
            dynamicInput.itemTag = meta.meta_key;
            uidynamicBases.Add(dynamicInput);
        }
        else if (meta.meta_key.Contains("select"))
        {
            UIDynamicSelect uds = GameObject.Instantiate(Resources.Load("UI/DynamicSelect") as GameObject).GetComponent<UIDynamicSelect>();
            uds.transform.SetParent(root);
            RectTransform rect = uds.GetComponent<RectTransform>();
            rect.localPosition = Vector3.zero;
            rect.localScale = Vector3.one;
            List<float> values = TableFileReader.Instance.GetCurrentAnalystd().Convert2List(typeof(List<float>), meta.meta_value) as List<float>;
            // Select needs at least three numbers in meta_value, which are passed in order;
            // scrollbar below reads the first two.
            uds.setMinMaxVlalue(values[0],values[1],values[2]);
            uds.SetTag(meta.meta_value2);
            uds.itemTag = meta.meta_key;
            uidynamicBases.Add(uds);
        }
        else if (meta.meta_key.Contains("choice"))
        {
            UIDynamicChoice dynamicChoice = GameObject.Instantiate(Resources.Load("UI/DynamicChoice") as GameObject).GetComponent<UIDynamicChoice>();
            dynamicChoice.transform.SetParent(root);
            RectTransform rect = dynamicChoice.GetComponent<RectTransform>();
            rect.localPosition = Vector3.zero;
            rect.localScale = Vector3.one;
            List<MetaValue> values = TableFileReader.Instance.GetCurrentAnalystd().Convert2List(typeof(List<MetaValue>), meta.meta_value) as List<MetaValue>;
            for (int i = 0; i < values.Count; i++) {
                dynamicChoice.PutValue(values[i].tag, float.Parse(values[i].value));
            }
            dynamicChoice.SetTag(meta.meta_value2);
            dynamicChoice.itemTag = meta.meta_key;
            uidynamicBases.Add(dynamicChoice);
        }
        else if (meta.meta_key.Contains("scrollbar")) {
            UIDynamicScrollbar uds = GameObject.Instantiate(Resources.Load("UI/DynamicScrollBar") as GameObject).GetComponent<UIDynamicScrollbar>();
            uds.transform.SetParent(root);
            RectTransform rect = uds.GetComponent<RectTransform>();
            rect.localPosition = Vector3.zero;
            rect.localScale = Vector3.one;
            List<float> values = TableFileReader.Instance.GetCurrentAnalystd().Convert2List(typeof(List<float>), meta.meta_value) as List<float>;
            uds.InitValues(values[0], values[1]);
            uds.SetTitle(meta.meta_value2);
            uds.itemTag = meta.meta_key;
            uidynamicBases.Add(uds);
            // Scrollbars alone write immediately: every move stores the current value on all
            // selected items, with an empty string when GetSelectValue returns null.
            uds.slider.onValueChanged.AddListener(
                (float p) =>
                {
                    for(int i = 0;i < currentItems.Count;i++)
                    {
                        currentItems[i].PutItemMeta(uds.GetTag(), uds.GetSelectValue() ?? "");
                    }
                }
            );
        }
    }

    void OnButtonClick() {
        foreach (var item in uidynamicBases) {
            // Validation covers all inputs before any write, so one bad input leaves every item
            // unchanged and keeps the window open.
            if (item is UIDynamicInput && !GameUtils.StrCheck((item as UIDynamicInput).input.text)) {
                UITipsWindow.Instance.ShowDialog("输入内容不合法", true);
                return;
            }
        }
        // Every control's value is written to every item, with null stored as an empty string.
        for (int j = 0; j < uidynamicBases.Count; j++)
        {
            for (int i = 0; i < currentItems.Count; i++)
            {
                currentItems[i].PutItemMeta(uidynamicBases[j].GetTag(), uidynamicBases[j].GetSelectValue() ?? "");
            }
        }
        Shut();
    }
}
