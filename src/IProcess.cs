/// <summary>
/// Runs a step and returns its result as T.
/// </summary>
public interface IProcess<T>
{
    T Execute();
}
