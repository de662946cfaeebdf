/*
 * A static, shared ConcurrentQueue hands CommandBundles from producing threads to a consumer in
 * FIFO order.
 */
using System.Collections.Concurrent;

/// <summary>
/// 命令队列：节点在工作线程上放入，CommandHandler在主线程上取出
/// </summary>
public class CommandQueue
{
    public static readonly CommandQueue Instance = new CommandQueue();

    private ConcurrentQueue<CommandBundle> bundles = new ConcurrentQueue<CommandBundle>();

    public void Insert(CommandBundle bundle)
    {
        bundles.Enqueue(bundle);
    }

    public bool HasBundle()
    {
        return !bundles.IsEmpty;
    }

    public CommandBundle Get()
    {
        CommandBundle bundle;
        // On an empty queue TryDequeue fails, leaving bundle at its default, so Get returns null.
        bundles.TryDequeue(out bundle);
        return bundle;
    }
}
