using UnityEngine;

public class VariableInputCommand : IEventCommand
{
    public void Execute(CommandBundle bundle )
    {
        HWindowManager.Instance.GetWindow("CanvasOptionEditingWindow").GetChildPanelExtension<PlayerDataInputUIPanel>().BasePanel.Display( bundle );
    }
}
