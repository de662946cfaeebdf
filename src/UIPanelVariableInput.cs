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
        var result = int.Parse(inputField.text);
        var resultBundle = new Bundle();
        resultBundle.PutInt("result",result);
        commandBundle.GetListener().OnCommandExecuted(resultBundle);
        commandBundle = null;

    }
}
