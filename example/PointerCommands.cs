// The host's pointer command: tap X Y, a mouse down and up at a world point. The pointer moves to the point's
// screen position through Camera.main; the topmost collider there (nearest the camera) gets OnMouseEnter (and the
// one left behind OnMouseExit), then OnMouseDown, a frame with the button down, then OnMouseUp.
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class PointerCommands
{
    private static GameObject hovered;

    /// <summary>Null when done, else what went wrong.</summary>
    public static string Tap(string[] words)
    {
        if (words.Length < 3)
        {
            return "usage: tap X Y";
        }
        var point = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
        Camera camera = Camera.main;
        if (camera == null)
        {
            return "no main camera";
        }
        Input.SetMousePosition(camera.WorldToScreenPoint(point));
        Collider2D[] under = Physics2D.OverlapPointAll(point);
        GameObject target = under.Select((c, i) => new { c, i }).OrderBy(x => x.c.transform.position.z).ThenByDescending(x => x.i).Select(x => x.c.gameObject).FirstOrDefault();
        if (hovered != target)
        {
            Send(hovered, "OnMouseExit");
            hovered = target;
            Send(target, "OnMouseEnter");
        }
        Input.SetMouseButton(0, true);
        Send(target, "OnMouseDown");
        Engine.Tick();
        Input.SetMouseButton(0, false);
        Send(target, "OnMouseUp");
        return null;
    }

    private static void Send(GameObject target, string message)
    {
        if (target != null && target.activeInHierarchy)
        {
            target.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
        }
    }
}
