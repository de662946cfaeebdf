/*
 * Panel whose start button opens "UIPanel_ToolsSection" by spending one from a local counter; once
 * the counter reaches 0, later presses only log a shortage message.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 开始创建新的关卡
/// </summary>

public class UIPanelProductionBegan : UIPanelExtension
{
    [SerializeField]
    private Button startButton;

    /// <summary>
    /// Starts at 1 for each panel instance and is not saved anywhere, so only the first press on
    /// this instance opens the tools section.
    /// </summary>
    private int keyNumber = 1;

    /// <summary>
    /// 当 UIPanelProductionBegan 第一次被创建（Instantiate）时此方法被调用。
    /// </summary>
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        // Registered once at creation; registering again would make one click fire twice.
        startButton.onClick.AddListener(StartButtonMethod);
    }

    /// <summary>
    /// 当被全屏窗口获取焦点时此方法被调用。
    /// </summary>
    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
    }

    /// <summary>
    /// 当窗口刷新时此方法被调用。
    /// </summary>
    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();
    }

    /// <summary>
    /// 当窗口关闭时此方法被调用。
    /// </summary>
    public override void OnPanelShut()
    {
        base.OnPanelShut();
    }
/// <summary>
/// 开始按钮,工具界面开始
/// </summary>
    public void StartButtonMethod()
    {
        if (keyNumber > 0)
        {
            keyNumber--;
            // Requires a UIPanel component on this same GameObject.
            transform.GetComponent<UIPanel>().StartPanel("UIPanel_ToolsSection");
        }
        else
		{
            Debug.Log("设计师之钥不足，创建失败");
		}
    }
}
