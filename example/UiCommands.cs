// The host's UI commands: click, press and lift (a pointer held down on an object, then let go), type (into an input field, or a slider's, a scrollbar's or a dropdown's value) and toggle on an object found by its hierarchy path, delivered as the
// EventSystem would (pointer down, a frame held, up, click, each to the nearest handler up the hierarchy); and
// what the UI shows on screen: windows and panels, texts, input fields, toggles and buttons with their labels.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class UiCommands
{
    static UiCommands()
    {
        ScreenText.Hiders.Add(go => go.GetComponent<Canvas>() is Canvas c && !c.enabled || go.GetComponent<CanvasGroup>() is CanvasGroup g && g.enabled && g.alpha <= 0f);
        ScreenText.Describers.Add(Describe);
    }

    /// <summary>Adds the UI's describers to the screen (the static constructor does it, once).</summary>
    public static void Register()
    {
    }

    /// <summary>Null when done, else what went wrong.</summary>
    public static string Run(string command, string[] words)
    {
        if (words.Length < 2)
        {
            return "usage: " + command + " PATH" + (command == "type" ? " TEXT" : "");
        }
        GameObject go = Host.FindPath(words[1]);
        if (go == null || !go.activeInHierarchy)
        {
            return "no active object " + words[1];
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            if (ScreenText.IsHidden(t.gameObject))
            {
                return words[1] + " is not on screen";
            }
        }
        if (!CanvasGroup.Allow(go, g => g.blocksRaycasts))
        {
            return words[1] + " does not take the pointer";
        }
        if (command == "press" || command == "lift")
        {
            var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, position = go.transform.position };
            GameObject target = command == "press" ? Send<IPointerDownHandler>(go, h => h.OnPointerDown(data)) : Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            return target != null ? null : "nothing at " + words[1] + " takes a " + command;
        }
        if (command == "click")
        {
            return Click(go) ? null : "nothing at " + words[1] + " takes a click";
        }
        if (command == "toggle")
        {
            return go.GetComponent<Toggle>() == null ? "no Toggle at " + words[1] : Click(go) ? null : "the toggle does not take a click";
        }
        // a Slider or a Scrollbar takes the number as its value, a Dropdown as the index of the option chosen
        Selectable numbered = go.GetComponents<Selectable>().FirstOrDefault(s => (s is Slider || s is Scrollbar || s is Dropdown) && s.IsInteractable());
        if (numbered != null)
        {
            float number = float.Parse(words.Length > 2 ? words[2] : "", System.Globalization.CultureInfo.InvariantCulture);
            if (numbered is Slider slider)
            {
                slider.value = number;
            }
            else if (numbered is Scrollbar scrollbar)
            {
                scrollbar.value = number;
            }
            else
            {
                ((Dropdown)numbered).value = (int)number;
            }
            return null;
        }
        InputField field = go.GetComponent<InputField>();
        if (field == null || !field.IsActive() || !field.IsInteractable())
        {
            return "no editable InputField at " + words[1];
        }
        Type(field, words.Length > 2 ? words[2] : "");
        return null;
    }

    /// <summary>A press held one frame and released, as the EventSystem delivers it; false when no handler takes it.</summary>
    public static bool Click(GameObject go)
    {
        var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
        data.position = data.pressPosition = go.transform.position;
        GameObject pressed = Send<IPointerDownHandler>(go, h => h.OnPointerDown(data)) ?? Handler<IPointerClickHandler>(go);
        if (pressed == null)
        {
            return false;
        }
        Engine.Tick();
        Send<IPointerUpHandler>(pressed, h => h.OnPointerUp(data), false);
        if (Handler<IPointerClickHandler>(go) == pressed)
        {
            Send<IPointerClickHandler>(pressed, h => h.OnPointerClick(data), false);
        }
        return true;
    }

    /// <summary>Typing replaces the field's text (it is all selected on focus) one character at a time, then ends the edit.</summary>
    public static void Type(InputField field, string text)
    {
        if (EventSystem.current != null)
        {
            EventSystem.current.SetSelectedGameObject(field.gameObject);
        }
        string typed = "";
        field.text = "";
        foreach (char c in text)
        {
            field.text = typed + c;
            typed = field.text;
        }
        field.onEndEdit.Invoke(field.text);
    }

    internal static GameObject Handler<T>(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            if (t.gameObject.GetComponents<T>().Any(h => !(h is Behaviour b) || b.isActiveAndEnabled))
            {
                return t.gameObject;
            }
        }
        return null;
    }

    internal static GameObject Send<T>(GameObject go, System.Action<T> call, bool upHierarchy = true)
    {
        GameObject target = upHierarchy ? Handler<T>(go) : go;
        if (target != null)
        {
            foreach (T handler in target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled))
            {
                // as Unity's ExecuteEvents: an exception in a handler (or a listener it calls) is logged, the event goes on
                try
                {
                    call(handler);
                }
                catch (Exception e)
                {
                    Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                }
            }
        }
        return target;
    }

    private static string Describe(GameObject go)
    {
        string shown = go.GetComponent<HWindowBase>() != null ? "[window]" : go.GetComponent<UIPanel>() != null ? "[panel]" : null;
        string label = string.Join(" ", go.GetComponentsInChildren<Text>().Where(t => t.enabled && t.text.Length > 0).Select(t => t.text));
        if (go.GetComponent<InputField>() is InputField field)
        {
            return Join(shown, "[" + field.text + "]");
        }
        if (go.GetComponent<Scrollbar>() is Scrollbar scrollbar)
        {
            return Join(shown, "[" + scrollbar.value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "]");
        }
        if (go.GetComponent<Toggle>() is Toggle toggle)
        {
            return Join(shown, (toggle.isOn ? "[x] " : "[ ] ") + label);
        }
        if (go.GetComponent<Button>() is Button button)
        {
            return Join(shown, "<" + label + ">" + (button.IsInteractable() ? "" : " (off)"));
        }
        Text text = go.GetComponent<Text>();
        if (text != null && text.enabled && text.text.Length > 0 && go.GetComponentInParent<Selectable>() == null)
        {
            return Join(shown, text.text);
        }
        return shown;
    }

    private static string Join(string a, string b)
    {
        return a == null ? b : a + " " + b;
    }
}
