/*
 * Settings window that holds a scroll bar and two texts and has no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMainSetWindow : HWindowBase
{
    public HScrollBar mhscrollbar;
    public Text text_open, text_close;
}
