using UnityEngine;
using UnityEngine.UI;

public class UIPanelVariableInput :UIPanelExtension
{
    public InputField inputField ;
    private CommandBundle commandBundle;
    public override void OnPanelCreate()
    {
        
    }
    public override void OnPanelDisplay( object data )
    {
        this.commandBundle = (CommandBundle)data;
    }
    public override void OnPanelShut()
    {
        int result; if (!int.TryParse(inputField.text, out result)) { BasePanel.Display(commandBundle); return; }
        var resultBundle = new Bundle();
        resultBundle.PutInt("result",result);
        commandBundle.GetListener().OnCommandExecuted(resultBundle);
        commandBundle = null;

    }
}
