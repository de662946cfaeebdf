/*
 * Holds a toggle root and list view for a collection window.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMainCollectWindow : HWindowBase {

    public UIToggleRoot mToggleRoot;
    public UIListView listView;
}
