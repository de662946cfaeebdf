using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Free-text item; the value is returned exactly as typed, with no parsing.
/// </summary>
public class UIDynamicInput: UIDynamicBase
{
    public Text text_title;
    public InputField input;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override string GetSelectValue()
    {
        return input.text;
    }

    public override string GetTag()
    {
        return itemTag;
    }

    public override void SetValue(string value)
    {
        input.text = value;
    }
}
