/// <summary>
/// UI被观察者
/// </summary>
public interface IUISubject
{
    /// <summary>
    /// Observers are keyed by name; RemoveUIObserver takes the same name.
    /// </summary>
    void RegisterUIObserver(string name, IUIObserver uiobserver);

    void RemoveUIObserver(string name);

    void NotifayUIObserver();
}
