/// <summary>
/// 观察者
/// </summary>
public interface IObserver
{
}
