/*
 * Shows the select panel of window "CanvasMain" with the bundle, whose "option1" and "option2"
 * become the two choices.
 */
using UnityEngine;

public class OptionCommand : IEventCommand
{
    public void Execute(CommandBundle bundle){
        HWindowManager.Instance.GetWindow("CanvasMain").GetChildPanelExtension<UIPanelSelect>().BasePanel.Display( bundle );
    }
}
