/*
 * A shared contract for the dynamic setting widgets: each gets, sets and tags its value as a
 * string.
 */
using UnityEngine;

public abstract class UIDynamicBase : MonoBehaviour
{
    public string itemTag;

    public abstract string GetSelectValue();
    public abstract string GetTag();
    public abstract void SetValue(string value);
}
