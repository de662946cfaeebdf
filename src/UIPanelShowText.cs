/*
 * Shows the "context" text of the "data" node in a command bundle, and calls the bundle's listener
 * with a null result when the panel shuts.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelShowText : UIPanelExtension
{
    public Text text;
    private CommandBundle commandBundle;
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
    }

    public override void OnPanelDisplay( object data )
    {
        base.OnPanelDisplay( data );
        commandBundle = (CommandBundle)data;
        text.text = commandBundle.GetNodeData("data").GetMetaData("context");
    }

    public override void OnPanelShut()
    {
        base.OnPanelShut();
        // Shut must follow a display, because the bundle set there is used here and then cleared.
        commandBundle.GetListener().OnCommandExecuted(null);
        commandBundle = null;
    }
}
