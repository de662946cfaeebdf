/*
 * Text component that, when textID is not empty, replaces its text with ChartManager's content for
 * that id on Start. Calling UpdateContent again refreshes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIText : Text {
    public string textID;
    protected override void Start()
    {
        base.Start();
        UpdateContent();
    }

    public void UpdateContent() {
        if (!string.IsNullOrEmpty(textID))
        {
            text = ChartManager.Instance.GetTextInfoByID(textID).content;
        }
        
    }
}
