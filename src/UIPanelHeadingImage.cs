/*
 * Alternates clicks between showing and shutting the panel; clickCount stays 0 or 1 and records
 * whether it was last shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelHeadingImage : UIPanel
{
    [SerializeField]
    private Button headButton;
    private int clickCount;
    public void UserClicksButton()
    {
        if (clickCount == 0)
        {
            OnDisplay();
            clickCount++;
        }
        else
        {
            OnShut();
            clickCount = 0;
        }
    }
}
