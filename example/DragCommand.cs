// The host's drag command: drag FROM TO, a press on FROM carried to TO and let go there, as the EventSystem
// delivers it: pointer down and begin drag to the nearest handlers up FROM's hierarchy, a frame, the drag to TO's
// position with a pointer enter to the nearest handler up TO's hierarchy, a frame, then end drag and pointer up.
using UnityEngine;
using UnityEngine.EventSystems;

public static class DragCommand
{
    /// <summary>Null when done, else what went wrong.</summary>
    public static string Run(string[] words)
    {
        if (words.Length < 3)
        {
            return "usage: drag FROM TO";
        }
        GameObject from = Host.FindPath(words[1]), to = Host.FindPath(words[2]);
        if (from == null || to == null)
        {
            return "no active object " + (from == null ? words[1] : words[2]);
        }
        var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
        // The press position is set to the same point, so handlers see a drag that starts at FROM.
        data.position = data.pressPosition = from.transform.position;
        GameObject pressed = UiCommands.Send<IPointerDownHandler>(from, h => h.OnPointerDown(data));
        GameObject dragged = UiCommands.Send<IBeginDragHandler>(from, h => h.OnBeginDrag(data));
        if (dragged == null)
        {
            // A press that begins no drag still gets its pointer up, as a real release would.
            UiCommands.Send<IPointerUpHandler>(pressed, h => h.OnPointerUp(data), false);
            return "nothing at " + words[1] + " takes a drag";
        }
        // A frame passes between the begin and the move.
        Engine.Tick();
        // The whole move is one step: FROM at (100, 50) and TO at (300, 50) give a delta of (200,
        // 0).
        data.delta = (Vector2)to.transform.position - data.position;
        data.position = to.transform.position;
        UiCommands.Send<IDragHandler>(dragged, h => h.OnDrag(data), false);
        // The enter comes after the move, while the drag is still under way, so TO's handler sees
        // it.
        UiCommands.Send<IPointerEnterHandler>(to, h => h.OnPointerEnter(data));
        Engine.Tick();
        UiCommands.Send<IEndDragHandler>(dragged, h => h.OnEndDrag(data), false);
        if (pressed != null)
        {
            UiCommands.Send<IPointerUpHandler>(pressed, h => h.OnPointerUp(data), false);
        }
        return null;
    }
}
