/// <summary>
/// 主线程执行完命令（面板关闭）后回调节点
/// </summary>
public interface ICommandListener
{
    void OnCommandExecuted(Bundle bundle);
}
