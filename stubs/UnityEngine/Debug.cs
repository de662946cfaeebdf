// Engine stand-in: UnityEngine.Debug; messages go to standard output, errors and exceptions to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        // Stand-in only: false silences Log (errors are always written).
        public static bool logEnabled = true;

        public static void Log(object message)
        {
            if (logEnabled)
            {
                Console.Out.WriteLine(Text(message));
            }
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + Text(message));
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }

        private static string Text(object message) => message == null ? "Null" : message.ToString();
    }
}
