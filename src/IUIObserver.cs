/// <summary>
/// UI观察者
/// </summary>
public interface IUIObserver
{
    void Refresh();
}
