/*
 * Shows a floating bar of action buttons for selected scene items in the editor. DisplayWindow
 * removes the old buttons and adds new ones from the item's chart flags: rotate when rule > 0,
 * horizontal and vertical when batch is 1, edit when parameter is 1, and remove every time. It
 * then adds the item to currentItems and widens buttonRoot to fit the buttons. currentItems is the
 * shared selection. The row and column buttons grow it, Highlight marks it on the mesh, remove
 * destroys it, and edit hands it to Canvas_EditItem. Disabling the window un-highlights and clears
 * it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UISelectItemWindow : HWindowBase
{
    public Transform buttonRoot;
    /// <summary>
    /// The first entry is the anchor that the row, column and rotate actions work from.
    /// </summary>
    List<SceneItemBase> currentItems = new List<SceneItemBase>();

    protected override void OnWindowDisable()
    {
        base.OnWindowDisable();
        Normal();
        currentItems.Clear();
    }

    public void DisplayWindow(SceneItemBase item)
    {
        // A null item is ignored and the window stays as it was.
        if (item == null)
        {
            return;
        }

        Display();
        // CancelSelect clears currentItems only when SceneEditController is not in select status.
        // In select status, earlier items stay and this one is appended.
        CancelSelect();
        Highlight();

        SceneItemChart sceneItem = item.SceneItemInfo;

        if (sceneItem.rule > 0)
        {
            AddButton(Instantiate(Resources.Load("UI/Button/Button_Rotate") as GameObject)).onClick.AddListener(RotateItems);
        }

        // HasSameItem runs before this item is added. With an empty list it returns true, so a
        // first selection qualifies. With items already listed, an item of the same ID must
        // already be among them.
        if (sceneItem.batch == 1 && HasSameItem(item))
        {
            AddButton(Instantiate(Resources.Load("UI/Button/Button_Hor") as GameObject)).onClick.AddListener(SetHorItems);
            AddButton(Instantiate(Resources.Load("UI/Button/Button_Ver") as GameObject)).onClick.AddListener(SelectVerItems);
        }

        if (sceneItem.parameter == 1 && HasSameItem(item))
        {
            AddButton(Instantiate(Resources.Load("UI/Button/Button_Edit") as GameObject)).onClick.AddListener(EditItems);
        }

        currentItems.Add(item);

        AddButton(Instantiate(Resources.Load("UI/Button/Button_Rem") as GameObject)).onClick.AddListener(RemoveEvent);
        // Width is the active button count times (cell width + x spacing). For example, 3 buttons
        // with an 80 cell and 10 spacing give 270. The height is kept.
        buttonRoot.GetComponent<RectTransform>().sizeDelta = new Vector2
             (
                 buttonRoot.GetComponentsInChildren<Button>().Length * (buttonRoot.GetComponent<GridLayoutGroup>().cellSize.x +
                 buttonRoot.GetComponent<GridLayoutGroup>().spacing.x),
                 buttonRoot.GetComponent<RectTransform>().sizeDelta.y);

    }

    public void CloseWindow(SceneItemBase item)
    {
        Shut();
        CancelSelect();
    }

    //增加按钮
    public Button AddButton(GameObject button)
    {
        // SetParent keeps the world position by default, so scale and local position are reset
        // afterwards to fit the grid cell.
        button.transform.SetParent(buttonRoot);
        RectTransform rect = button.GetComponent<RectTransform>();
        rect.localScale = Vector3.one;
        rect.localPosition = Vector3.zero;
        return button.GetComponent<Button>();
    }

    //移除事件
    private void RemoveEvent()
    {
        // Destroys every selected item, not just the anchor, then resets the status and closes the
        // bar.
        foreach (var item in currentItems)
        {
            item.DestroyItem();
        }
        SceneEditController.status = EditStatus.Default;
        CloseWindow(null);
    }

    //设置横排
    void SetHorItems()
    {
        SceneItemBase currentItem = currentItems.Count > 0 ? currentItems[0] : null;
        if (currentItem != null)
        {
            // Looks up mesh items by "x-y" keys, walking right from the anchor (x+1, x+2, …) and
            // then left. It stops each way at the first empty cell or different ID, then
            // highlights. For an anchor at 3-5 with the same item at 4-5, 5-5 and 2-5, it adds 4-5
            // and 5-5, then 2-5.
            int rightOffset = 1;
            while (true)
            {
                SceneItemBase item = UIEditController.Instance.editMesh.GetSceneItemOne(currentItem.mScenePos.x + rightOffset + "-" + currentItem.mScenePos.y);
                if (item != null && currentItems[0].ID == item.ID)
                {
                    currentItems.Add(item);
                    rightOffset++;
                }
                else
                {
                    int leftOffset = 1;
                    while (true)
                    {
                        SceneItemBase item2 = UIEditController.Instance.editMesh.GetSceneItemOne(currentItem.mScenePos.x - leftOffset + "-" + currentItem.mScenePos.y);
                        if (item2 != null && currentItems[0].ID == item2.ID)
                        {
                            currentItems.Add(item2);
                            leftOffset++;
                        }
                        else
                        {
                            Highlight();
                            return;
                        }
                    }
                }
                
            }
        }
    }
    //设置纵排
    void SelectVerItems()
    {
        SceneItemBase currentItem = currentItems.Count > 0 ? currentItems[0] : null;
        if (currentItem != null)
        {
            // Works like the row walk but changes y: it goes upward (y+1, …) first and then
            // downward, stopping at the first gap or different ID.
            int upOffset = 1;
            while (true)
            {
                SceneItemBase item = UIEditController.Instance.editMesh.GetSceneItemOne(currentItem.mScenePos.x  + "-" + (currentItem.mScenePos.y + upOffset));
                if (item != null && currentItems[0].ID == item.ID)
                {
                    currentItems.Add(item);
                    upOffset++;
                }
                else
                {
              
                    int downOffset = 1;
                    while (true)
                    {
                        SceneItemBase item2 = UIEditController.Instance.editMesh.GetSceneItemOne(currentItem.mScenePos.x + "-" + (currentItem.mScenePos.y - downOffset));
                        if (item2 != null && currentItems[0].ID == item2.ID)
                        {
                            currentItems.Add(item2);
                            downOffset++;
                        }
                        else
                        {
                            Highlight();
                            return;
                        }
                    }
                }
            }
        }
    }

    //旋转
    void RotateItems()
    {
        // Uses only the anchor, so currentItems must not be empty, and any other selected items
        // are not rotated.
        SceneItemBase item = currentItems[0];
        int rotule = item.SceneItemInfo.rule;
        if (rotule > 0)
        {
            // Integer division gives the step: rule 4 gives 90, rule 3 gives 120, and rule 7 gives
            // 51 rather than 51.43.
            float degree = 360 / rotule;
            // With a zero center, the whole object turns, and rule 4 goes to
            // SceneEditController.RotateSceneItem. With a nonzero center, only the child
            // SpriteRenderer's transform rotates.
            if (item.center == Vector2.zero)
            {
                if (rotule == 4)
                {
                    SceneEditController.Instance.RotateSceneItem(item, true);
                }
                else
                {
                    item.gameObject.transform.Rotate(Vector3.back, degree);
                    item.OnRotate();
                }
            }
            else
            {
                item.GetComponentInChildren<SpriteRenderer>().transform.Rotate(Vector3.back, degree);
            }
        }
    }

    //编辑
    void EditItems()
    {
        (HWindowManager.Instance.GetWindow("Canvas_EditItem") as UIDynamicWindow).ShowDynamicWindow(currentItems);
        // Hands the whole current selection to the dynamic edit window, then shuts the select-item
        // bar.
        HWindowManager.Instance.GetWindow("Canvas_SelectItemBar").Shut();
    }
    void Highlight()
    {
        for (int i = 0; i < currentItems.Count; i++)
        {
            EditMesh.Instance.SetMeshItemSelectStatus(currentItems[i], SelectStatus.Select);
        }
    }
    void Normal()
    {
        for (int i = 0; i < currentItems.Count; i++)
        {
            EditMesh.Instance.SetMeshItemSelectStatus(currentItems[i], SelectStatus.Cancel);
        }
    }
    //取消所有选择状态
    void CancelSelect(int type = 0)
    {
        Button[] btns = buttonRoot.GetComponentsInChildren<Button>();
        for (int i = 0; i < btns.Length; i++)
        {
            // Deactivating first matters because Destroy only takes effect at the end of the
            // frame. GetComponentsInChildren skips inactive objects by default, so the width count
            // in DisplayWindow does not include these buttons.
            btns[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < btns.Length; i++)
        {
            Destroy(btns[i].gameObject);
        }

        Normal();
        buttonRoot.GetComponent<RectTransform>().sizeDelta = new Vector2
            (
               0,
                buttonRoot.GetComponent<RectTransform>().sizeDelta.y);
        if (!SceneEditController.Instance.isSelectStatus)
            currentItems.Clear();
    }

    private bool HasSameItem(SceneItemBase sceneItem)
    {
        if (currentItems.Count == 0)
        {
            return true;
        }
        else 
        {
            // Matches by ID only, so any selected item of the same kind counts.
            return currentItems.Find(v => v.ID == sceneItem.ID) != null;
        } 
    }
}
