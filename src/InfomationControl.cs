/// <summary>
/// Routes "infomation" commands to one of three command objects by the bundle's "command" string.
/// The static constructor creates one instance of each, and every call shares them. A missing
/// "command" reads as an empty string and, like any unknown name, matches no case and does nothing.
/// </summary>
public class InfomationControl
{
    private static IEventCommand optionCommand ;
    private static IEventCommand showcontextCommand ;
    private static IEventCommand variableCommand;

    static InfomationControl(){
        optionCommand = new OptionCommand();
        showcontextCommand = new ShowContextCommand();
        variableCommand = new VariableInputCommand();
    }
    
    public static void DoCommand(CommandBundle bundle ){
        switch (bundle.GetString("command"))
        {
            case "option":
                optionCommand.Execute(bundle);
            break;
            case "showContext":
                showcontextCommand.Execute(bundle);
            break;
            case "variableInput":
                variableCommand.Execute(bundle);
            break;
        }
    }   
}
