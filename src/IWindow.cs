/// <summary>
/// 可按参数显示的窗口
/// </summary>
public interface IWindow
{
    void Display(object data);
}
