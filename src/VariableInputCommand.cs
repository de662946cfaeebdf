/*
 * Shows UIPanelVariableInput in window "CanvasOptionEditingWindow"; that panel later reports the
 * entered number to the bundle's listener.
 */
using UnityEngine;

public class VariableInputCommand : IEventCommand
{
    public void Execute(CommandBundle bundle )
    {
        HWindowManager.Instance.GetWindow("CanvasOptionEditingWindow").GetChildPanelExtension<UIPanelVariableInput>().BasePanel.Display( bundle );
    }
}
