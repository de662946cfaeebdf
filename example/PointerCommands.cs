// The host's pointer command: tap X Y, a mouse down and up at a world point.
public static class PointerCommands
{
    /// <summary>Null when done, else what went wrong.</summary>
    public static string Tap(string[] words)
    {
        return "tap is not available yet";
    }
}
