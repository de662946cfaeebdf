/*
 * Toolbar panel that records the last selected toggle index in indexNumber, reachable through the
 * static Instance set in Awake, and then filters the scene-item chart for entries of type 4.
 */
using UnityEngine;

/// <summary>
/// 制作关卡工具界面切换类
/// </summary>
public class UIPanelToolbar : UIPanelExtension
{
    [SerializeField]
    private UIToggleRoot uiToggleRoot;

    /// <summary>
    /// Set in Awake, so the last toolbar to wake wins, and it is null before any has woken.
    /// </summary>
    public static UIPanelToolbar Instance;

    public int indexNumber;
    public void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 当 UIPanelToolbar 第一次被创建（Instantiate）时此方法被调用。
    /// </summary>
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        uiToggleRoot.SetToggleSelect((index) =>
        {
            MessageDisplay(index);
        });
    }
    /// <summary>
    /// 工具界面切换后显示的对象
    /// </summary>
    /// <param name="number">序号</param>
    private void MessageDisplay(int number)
    {
        // Stored before the switch so other code can read the current tab through Instance.
        indexNumber = number;
      
            switch (indexNumber)
        {
            case 0:
               
                break;
            case 1:
               
                break;
            case 2:
                break;
            case 3:
               
                break;
            case 4:
              
                break;
            case 5:
              
                break;    
        }
        // ChartManager.Instance must already exist when a toggle is selected.
        ChartManager.Instance.GetSceneItemChart().FindAll((v1)=>v1.type==4);

    }

}
