/*
 * Panel that asks for a number during a command. Display stores the command bundle; shutting the
 * panel parses the input and reports it under "result" to the bundle's listener.
 */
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
        //没有输入数字时结果为0
        int.TryParse(inputField.text, out int result);
        // Text too large for an int, such as "99999999999", also gives 0, because TryParse fails.
        var resultBundle = new Bundle();
        resultBundle.PutInt("result",result);
        commandBundle.GetListener().OnCommandExecuted(resultBundle);
        commandBundle = null;

    }
}
