/*
 * Declares a ranked-levels panel whose create, display and data-display overrides only call the
 * UIPanel base.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelRankLevels : UIPanel
{

    #region Runtime protected methods
    protected override void OnCreate()
    {
        base.OnCreate();
    }

    protected override void OnDisplay()
    {
        base.OnDisplay();

    }

    public override void Display(object data)
    {
        base.Display(data);
    }

    #endregion
}
