/// <summary>
/// 提示框样式：对话框，或带输入框
/// </summary>
public enum TipWindowType
{
    Dialog,
    Input
}
