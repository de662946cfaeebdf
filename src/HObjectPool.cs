/*
 * Keeps recycled objects in a list and hands them back last in, first out, running optional
 * callbacks when an object is recycled or taken. Unity objects destroyed while pooled are dropped
 * before each check, so GetObject returns default when only dead ones remain.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 对象池：保存回收的对象，取出时复用
/// </summary>
public class HObjectPool<T>
{
    private readonly List<T> unused = new List<T>();
    private Action<T> onRecycle;
    private Action<T> onGet;

    /// <summary>
    /// 是否有可复用的对象（已销毁的对象不算）
    /// </summary>
    public bool HasNext()
    {
        // Unity overloads == so a destroyed UnityEngine.Object compares equal to null; plain C#
        // objects are not removed here.
        unused.RemoveAll(o => o is UnityEngine.Object u && u == null);
        return unused.Count > 0;
    }

    public T GetObject()
    {
        if (!HasNext())
        {
            return default(T);
        }
        T obj = unused[unused.Count - 1];
        unused.RemoveAt(unused.Count - 1);
        if (onGet != null)
        {
            onGet(obj);
        }
        return obj;
    }

    public void RecycleObject(T obj)
    {
        // Recycling an object already in the pool is ignored, so onRecycle runs once per stay.
        if (unused.Contains(obj))
        {
            return;
        }
        if (onRecycle != null)
        {
            onRecycle(obj);
        }
        unused.Add(obj);
    }

    public T[] GetAllUnuseObjects()
    {
        return unused.ToArray();
    }

    public void ClearPool()
    {
        unused.Clear();
    }

    public void SetOnRecycleEvent(Action<T> onRecycle)
    {
        this.onRecycle = onRecycle;
    }

    public void SetOnGetEvent(Action<T> onGet)
    {
        this.onGet = onGet;
    }
}
