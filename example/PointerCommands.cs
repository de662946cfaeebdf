// The host's pointer command: tap X Y, a mouse down and up at a world point. The pointer moves to the point's
// screen position through Camera.main; the topmost collider there (nearest the camera) gets OnMouseEnter (and the
// one left behind OnMouseExit), then OnMouseDown, a frame with the button down, then OnMouseUp. swipe X1 Y1 X2 Y2:
// the same press at the first point carried a unit a frame to the second, the colliders passed getting OnMouseExit
// and OnMouseEnter, then the release: OnMouseUp goes to the collider pressed, as in Unity.
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class PointerCommands
{
    private static GameObject hovered;

    /// <summary>Null when done, else what went wrong.</summary>
    public static string Tap(string[] words)
    {
        return words.Length < 3 ? "usage: tap X Y" : Press(words[1] + " " + words[2]);
    }

    public static string Swipe(string[] words)
    {
        return words.Length < 3 || words[2].Split(' ').Length != 3 ? "usage: swipe X1 Y1 X2 Y2" : Press(words[1] + " " + words[2]);
    }

    /// <summary>A press at the first point, carried through the next ones and released.</summary>
    private static string Press(string numbers)
    {
        float[] n = numbers.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
        if (Camera.main == null)
        {
            return "no main camera";
        }
        var from = new Vector2(n[0], n[1]);
        var to = n.Length > 2 ? new Vector2(n[2], n[3]) : from;
        MoveTo(from);
        GameObject pressed = hovered;
        Input.SetMouseButton(0, true);
        Send(pressed, "OnMouseDown");
        Engine.Tick();
        int steps = Mathf.CeilToInt(Vector2.Distance(from, to));
        for (int i = 1; i <= steps; i++)
        {
            MoveTo(Vector2.Lerp(from, to, (float)i / steps));
            Engine.Tick();
        }
        Input.SetMouseButton(0, false);
        Send(pressed, "OnMouseUp");
        return null;
    }

    /// <summary>The pointer to a world point: the topmost collider there is hovered.</summary>
    private static void MoveTo(Vector2 point)
    {
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(point));
        Collider2D[] under = Physics2D.OverlapPointAll(point);
        GameObject target = under.Select((c, i) => new { c, i }).OrderBy(x => x.c.transform.position.z).ThenByDescending(x => x.i).Select(x => x.c.gameObject).FirstOrDefault();
        if (hovered != target)
        {
            Send(hovered, "OnMouseExit");
            hovered = target;
            Send(target, "OnMouseEnter");
        }
    }

    private static void Send(GameObject target, string message)
    {
        if (target != null && target.activeInHierarchy)
        {
            target.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
        }
    }
}
