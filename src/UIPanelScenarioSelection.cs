/*
 * Hooks the panel's toggle group so each selected index reaches MessageDisplay, which forwards
 * indices 1 through 6 to InstantiateObject.
 */
using UnityEngine;

/// <summary>
/// 关卡场景选择界面
/// </summary>
public class UIPanelScenarioSelection : UIPanelExtension
{
    [SerializeField]
    private UIToggleRoot uiToggleRoot;

    /// <summary>
    /// 当 UIPanelScenarioSelection 第一次被创建（Instantiate）时此方法被调用。
    /// </summary>
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        Debug.Log(321);
        // Registered once in OnPanelCreate; the callback receives the selected toggle's index.
        uiToggleRoot.SetToggleSelect((index) =>
        {
            MessageDisplay(index);
        });
        
    }

    /// <summary>
    /// 关卡场景选择
    /// </summary>
    /// <param name="number"></param>
    private void MessageDisplay(int number)
    {
        // Index 0, and any index above 6 or below 0, falls through without calling
        // InstantiateObject.
        switch (number)
        {
            case 0:
                break;
            case 1:
                InstantiateObject(number);
                break;
            case 2:
                InstantiateObject(number);
                break;
            case 3:
                InstantiateObject(number);
                break;
            case 4:
                InstantiateObject(number);
                break;
           
            case 5:
                InstantiateObject(number);
                break;
            case 6:
                InstantiateObject(number);
                break;
        }
    }
    /// <summary>
    /// 实例化对象
    /// </summary>
    /// <param name="number"></param>
    private void InstantiateObject(int number)
    {

    }

}
