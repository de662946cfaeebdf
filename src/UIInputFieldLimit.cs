using UnityEngine;
using UnityEngine.UI;

public class UIInputFieldLimit : MonoBehaviour
{
    public InputField ifield;
    public Text text;
    // Start is called before the first frame update
    void Start()
    {
        ifield.onValueChanged.AddListener(ValueChange);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Shows the current character count; the label stays unchanged until the first edit.
    /// </summary>
    private void ValueChange(string value)
    {
        text.text = ifield.text.Length + "";
    }
}
