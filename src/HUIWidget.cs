/*
 * Base for panels placed inside a window. Start finds a CanvasGroup whose alpha and blocksRaycasts
 * switch visibility and input, and SetDepth orders the widget among its siblings. Each show or
 * hide method does nothing when no CanvasGroup is present.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI微件
/// </summary>
public class HUIWidget : MonoBehaviour
{
    [HideInInspector]
    public HWindowBase windowParent;//windows窗口
    //设置最后显示
    public bool lastDisplay = false;
    //状态
    public PanelStatus panelStatus;
    protected CanvasGroup canvasGroup;

    /// <summary>
    /// 设置对象层级
    /// </summary>
    /// <param name="depth"></param>
    public void SetDepth(int depth)
    {
        // Reads the parent's child count, so a parent transform is required; with lastDisplay set,
        // that count is used as the index, which is at or past the last sibling position.
        int chindCount = this.transform.parent.childCount;
        if (lastDisplay)
        {
            this.transform.SetSiblingIndex(chindCount);
        }
        else
        {
            // Otherwise depth is clamped to the owning window's open-panel count, so windowParent
            // must be set; depth 5 with 3 open panels gives index 3.
            chindCount = windowParent.GetActiveChildCount();
            this.transform.SetSiblingIndex(Mathf.Clamp(depth,0,chindCount));
        }
    }
    //初始化
    public virtual void Start()
    {
        Init();
    }
    public void Init()
    {
        canvasGroup = GetComponent<CanvasGroup>();
    }
    /// <summary>
    /// 隐藏微件
    /// </summary>
    public void HideWidget()
    {
        if (canvasGroup != null)
        {
            canvasGroup.alpha = 0;
        }
    }
    /// <summary>
    /// 显示微件
    /// </summary>
    public void ShowWidget()
    {
        if (canvasGroup != null)
        {
            canvasGroup.alpha = 1;
        }
    }
    /// <summary>
    /// 隐藏射线检测
    /// </summary>
    public void HideBlocksRaycasts()
    {
        if (canvasGroup != null)
        {
            canvasGroup.blocksRaycasts = false;
        }
    }
    /// <summary>
    /// 显示射线检测
    /// </summary>
    public void ShowBlocksRaycasts()
    {
        if (canvasGroup != null)
        {
            canvasGroup.blocksRaycasts = true;
        }
    }
}
