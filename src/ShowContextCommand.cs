/*
 * Shows UIPanelShowText in window "CanvasOptionEditingWindow", which displays the "context" of the
 * bundle's "data" node.
 */
using UnityEngine;

public class ShowContextCommand : IEventCommand
{
    public void Execute(CommandBundle bundle){
        HWindowManager.Instance.GetWindow("CanvasOptionEditingWindow").GetChildPanelExtension<UIPanelShowText>().BasePanel.Display( bundle );
    }
}
