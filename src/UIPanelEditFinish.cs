/*
 * Holds three button references for a finish screen; its create and display hooks only call the
 * base class.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelEditFinish : UIPanel
{
    public Button btn_back;
    public Button btn_backmain;

    public Button btn_upload;

    protected override void OnCreate()
    {
        base.OnCreate();
    }

    protected override void OnDisplay()
    {
        base.OnDisplay();
    }

}
