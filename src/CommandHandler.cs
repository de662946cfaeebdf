/*
 * Each frame takes at most one queued command bundle and routes it by its "commandType" string.
 * Only "infomation" is handled, so a bundle of any other type is dequeued and dropped.
 */
using UnityEngine;

public class CommandHandler : MonoBehaviour
{
    void Update(){
        // Handling one bundle per frame spreads a burst of queued commands over several frames.
        if( CommandQueue.Instance.HasBundle() ){
            var bundle = CommandQueue.Instance.Get();
            Handle( bundle );
        }
    }

    private void Handle(CommandBundle bundle){
        string commandType = bundle.GetString("commandType");
        switch( commandType ){
            case "infomation":
                InfomationControl.DoCommand(bundle);
            break;
        }
    }
}
