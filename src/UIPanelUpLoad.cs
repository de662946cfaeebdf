/*
 * Upload panel that holds a list view and only passes display, start and shut calls on to UIPanel.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIPanelUpLoad : UIPanel {
    public UIListView listView;


    protected override void OnDisplay() {
        base.OnDisplay();
    }

    public override void Start() {
        base.Start();
    }

    public override void OnShut() {
        base.OnShut();
    }


}
