using UnityEngine;
using UnityEngine.UI;

public class UIPanelHeadingImage : UIPanel
{
    [SerializeField]
    private Button headButton;
    private int num;
    public void UserClicksButton()
    {
        if (num == 0)
        {
            OnDisplay();
            num++;
        }
        else
        {
            OnShut();
            num = 0;
        }
    }
}
