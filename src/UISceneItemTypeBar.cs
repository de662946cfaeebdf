/*
 * Runs the item-category toolbar. Start gives OnSelectItem to the toggle group and selects the
 * first toggle. OnSelectItem turns the zero-based toggle index into a one-based category, so
 * toggle 0 shows category 1, and then scrolls the edit bar list to the top.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISceneItemTypeBar : MonoBehaviour {

    public UIToggleRoot toggleRoot;
    public Button btn_Start;
    public Button btn_Edit;
    public Button btn_Save;
    public UIEditBar editBar;

    void Start()
    {
        toggleRoot.SetToggleSelect(OnSelectItem);
       toggleRoot.SelectToggle(0);

    }

    void OnSelectItem(int index)
    {
        index++;
        editBar.AddAndShow(index);
        editBar.list.MoveTop();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
