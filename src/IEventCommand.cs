/// <summary>
/// A command that runs with the values carried in a CommandBundle.
/// </summary>
public interface IEventCommand
{
    void Execute(CommandBundle bundle);
}
