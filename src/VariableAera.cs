/*
 * Two static id-keyed stores, integer variables and boolean switches, backed by
 * ConcurrentDictionary so worker and main threads can read and write concurrently. An id never set
 * reads as 0 or false, because TryGetValue leaves the default in its out value on a miss.
 */
using System.Collections.Concurrent;

/// <summary>
/// 事件脚本的变量区和开关区，工作线程和主线程共用
/// </summary>
public static class VariableAera
{
    public static class EventVariable
    {
        private static ConcurrentDictionary<int, int> values = new ConcurrentDictionary<int, int>();

        public static int GetValue(int id)
        {
            int value;
            values.TryGetValue(id, out value);
            return value;
        }

        public static void SetValue(int id, int value)
        {
            // Adds or overwrites; the last write wins.
            values[id] = value;
        }
    }

    public static class EventSwitch
    {
        private static ConcurrentDictionary<int, bool> values = new ConcurrentDictionary<int, bool>();

        public static bool GetValue(int id)
        {
            bool value;
            values.TryGetValue(id, out value);
            return value;
        }

        public static void SetValue(int id, bool value)
        {
            values[id] = value;
        }
    }
}
