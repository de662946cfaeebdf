/// <summary>
/// A Bundle that also carries the listener, which the panel handling the command calls back with
/// its result.
/// </summary>
public class CommandBundle : Bundle {

	private ICommandListener commandListener;
	public CommandBundle( ICommandListener commandListener ){
		this.commandListener = commandListener;
	}
	public ICommandListener GetListener(){
		return commandListener;
	}
}
