/*
 * Wires the editor buttons in OnCreate. Each frame it clears the tip text when its timer runs out
 * and keeps a number label over every tracked paired item. Labels are made on demand under
 * codeRoot, keyed by item, and dropped in Update once the item is destroyed. AddCodeText and
 * ChangeCodeText call each other, so either one creates a missing label and then fills it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 编辑器主窗口 Canvas_EditMain：物品栏（子面板Canvas_SceneItemBar）、开始/设置/保存按钮、移动镜头模式、
/// 返回主界面、提示文字和成对物品头上的编号
/// </summary>
public class UIEditMainWindow : HWindowBase
{
    //移动镜头模式：按钮每按一次加一，单数时单指拖动只移动镜头
    public static int moveModeCount;

    public UISceneItemTypeBar typeBar;
    public UILevelSetBar levelSetBar;
    public Button btn_move;
    public Button btn_back;
    public Text text_tips;
    public Transform codeRoot;//成对物品编号的父节点

    private Dictionary<TwinItem, Text> codeTexts = new Dictionary<TwinItem, Text>();
    private float clearTime;

    protected override void OnCreate()
    {
        base.OnCreate();
        // The count is static and outlives the window, so resetting it here starts each editor
        // session with move mode off.
        moveModeCount = 0;
        typeBar.btn_Start.onClick.AddListener(() => InitGame.Instance.StartGame());
        typeBar.btn_Edit.onClick.AddListener(() => levelSetBar.gameObject.SetActive(true));
        typeBar.btn_Save.onClick.AddListener(() => EditMesh.Instance.SaveMap());
        btn_move.onClick.AddListener(() => moveModeCount++);
        btn_back.onClick.AddListener(() => GameCenter.Instance.LoadSceneAsync("Main"));
    }

    /// <summary>
    /// 显示提示文字，3秒后清除
    /// </summary>
    public void SetTextTips(string tips)
    {
        text_tips.text = tips;
        // Setting a new tip restarts the countdown even if one was running.
        clearTime = 3;
    }

    /// <summary>
    /// 在成对物品上显示它的编号
    /// </summary>
    public void AddCodeText(TwinItem item)
    {
        if (item == null)
        {
            return;
        }
        // Only the first call for an item creates its label; later calls just refresh it.
        if (!codeTexts.ContainsKey(item))
        {
            var label = new GameObject("code", typeof(RectTransform));
            label.transform.SetParent(codeRoot, false);
            codeTexts.Add(item, label.AddComponent<Text>());
        }
        ChangeCodeText(item);
    }

    /// <summary>
    /// 按物品现在的编号和颜色刷新编号文字
    /// </summary>
    public void ChangeCodeText(TwinItem item)
    {
        Text text;
        if (item == null)
        {
            return;
        }
        if (!codeTexts.TryGetValue(item, out text))
        {
            AddCodeText(item);
            return;
        }
        text.text = item.number + "";
        text.color = item.tipColor;
    }

    private void Update()
    {
        // clearTime is decremented only while positive, so the text is cleared once, on the frame
        // the countdown crosses zero.
        if (clearTime > 0 && (clearTime -= Time.deltaTime) <= 0)
        {
            text_tips.text = "";
        }
        // Loops over a copy of the keys because destroyed items are removed inside the loop, along
        // with their labels.
        foreach (TwinItem item in codeTexts.Keys.ToList())
        {
            if (item == null)
            {
                Destroy(codeTexts[item].gameObject);
                codeTexts.Remove(item);
            }
            else if (Camera.main != null)
            {
                // The item's world position is converted to screen pixels each frame, so the label
                // follows camera moves.
                codeTexts[item].transform.position = Camera.main.WorldToScreenPoint(item.transform.position);
            }
        }
    }
}
