/// <summary>
/// 关卡结束窗口（Canvas_LevelFinish）：Display(true)显示通关面板，Display(false)显示失败面板
/// </summary>
public class UILevelFinishWindow : HWindowBase
{
    public override void Display(object data)
    {
        base.Display(data);
        // data must be a boxed bool; any other type fails the cast.
        OpenPanel((bool)data ? "panel_finish" : "panel_failed");
    }
}
