/*
 * Runtime choice panel. On display it labels two buttons with the bundle's "option1" and
 * "option2"; a click shuts the panel and reports 1 or 2 under "result" to the bundle's listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelSelect : UIPanelExtension
{
    private int select = 0;
    
    public Button button1;
    public Button button2;
    public override void OnPanelDisplay( object data )
    {
        base.OnPanelDisplay( data );
        var bundle = (CommandBundle)data;
        // A missing option reads as an empty string, which leaves its button blank.
        var contextOption1 = bundle.GetString("option1");
        var contextOption2 = bundle.GetString("option2");
        button1.GetComponentInChildren<Text>().text = contextOption1;
        button2.GetComponentInChildren<Text>().text = contextOption2; 
        // Listeners are added on every display, and each click first removes both buttons'
        // listeners, so the next display starts clean and a second click cannot report again.
        button1.onClick.AddListener( delegate{
            button1.onClick.RemoveAllListeners();
            button2.onClick.RemoveAllListeners();
            BasePanel.Shut();
            select = 1;
            var resultBundle = new Bundle();
            resultBundle.PutInt("result", 1);
            bundle.GetListener().OnCommandExecuted(resultBundle);
        });
        button2.onClick.AddListener( delegate{
            button1.onClick.RemoveAllListeners();
            button2.onClick.RemoveAllListeners();
            BasePanel.Shut();
            select = 2;
            var resultBundle = new Bundle();
            resultBundle.PutInt("result", 2);
            bundle.GetListener().OnCommandExecuted(resultBundle);
        });


    }

    public override void OnPanelShut()
    {
        base.OnPanelShut();
    }

    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
    }
}
