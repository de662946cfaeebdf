/*
 * Shared by a worker thread and the main thread: sleep is read and written with Volatile, and
 * WaitAll blocks until Set. Because the event is auto-reset, a Set made before the wait is
 * remembered and releases the next WaitAll at once.
 */
using System.Threading;

/// <summary>
/// 执行子节点的工作线程的状态：下一个子节点前的休眠时间，以及等待玩家时阻塞线程的信号
/// </summary>
public class EventWork
{
    private int sleep;

    private AutoResetEvent resume = new AutoResetEvent(false);

    public int GetSleep()
    {
        return Volatile.Read(ref sleep);
    }

    public void SetSleep(int ms)
    {
        Volatile.Write(ref sleep, ms);
    }

    /// <summary>
    /// 阻塞当前线程直到Set
    /// </summary>
    public void WaitAll()
    {
        resume.WaitOne();
    }

    public void Set()
    {
        resume.Set();
    }
}
