/*
 * Keeps a static registry of HObjectPool instances by name; a pool's element type is checked only
 * when it is fetched.
 */
using System.Collections.Generic;

/// <summary>
/// 对象池管理：按名字保存对象池
/// </summary>
public static class BerryObjectPool
{
    private static readonly Dictionary<string, object> pools = new Dictionary<string, object>();

    /// <summary>
    /// 新建对象池，替换同名的旧池
    /// </summary>
    public static HObjectPool<T> CreateObjectPool<T>(string name)
    {
        HObjectPool<T> pool = new HObjectPool<T>();
        pools[name] = pool;
        return pool;
    }

    /// <summary>
    /// 取同名的对象池，没有则新建
    /// </summary>
    public static HObjectPool<T> GetAndCreateObjectPool<T>(string name)
    {
        object pool;
        // A name already used for a different element type fails the type check, and a new pool
        // replaces the old one.
        if (pools.TryGetValue(name, out pool) && pool is HObjectPool<T>)
        {
            return (HObjectPool<T>)pool;
        }
        return CreateObjectPool<T>(name);
    }
}
