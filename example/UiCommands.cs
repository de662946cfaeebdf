// The host's UI commands: click, type and toggle on an object found by its hierarchy path.
public static class UiCommands
{
    /// <summary>Null when done, else what went wrong.</summary>
    public static string Run(string command, string[] words)
    {
        return command + " is not available yet";
    }
}
