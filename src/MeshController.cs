/*
 * Runs grid-based scene editing. Each MeshItem cell reports mouse enter, exit, down and up to
 * SceneEditController, which moves a held SceneItemBase across cells, places it, picks up placed
 * items and commits them back into EditMesh. The static status, switched among Default, Edit,
 * Change and Drag by these handlers, decides what each event does. lastItemPos keeps the last cell
 * entered so that moves preserve the grab offset. In multi-select mode childSceneItemBase holds
 * items that move with the current one, and RotateSceneItem turns an item's child-cell offsets in
 * quarter turns.
 */
using System;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

/// <summary>
///     网格编辑模式
/// </summary>
public enum EditStatus
{
    //默认模式
    Default = 0,

    //编辑模式
    Edit = 1,

    //移动模式
    Change = 2,
    SelectWindow = 4,//物品栏打开
    LevelSet = 5,//关卡设置
    /// <summary>
    /// Entered from Change once the cursor carries a picked-up item onto another cell; OnMouseUp
    /// turns it back into Change before committing.
    /// </summary>
    Drag = 3
}

/// <summary>
/// Start registers this as the EditMesh scene-edit listener and as the edit-bar listener. Awake
/// sets Instance, so the last controller to wake is the one Instance returns.
/// </summary>
public class SceneEditController : MonoBehaviour, IMeshItemListener, IEditButtonListener, IEditMeshItemListener
{
    /// <summary>
    ///     现在拖拽到场景中的sceneItem
    /// </summary>
    public SceneItemBase currentSceneItem;

    public EditMesh editMesh;
    public UIEditBar uiEditBar;
    private MeshItem currentMeshItem;

    private Vector2 currentItemPos;
    private int index;

    private Vector2 selectLastPos;

    /// <summary>
    ///     所有的sceneItem
    /// </summary>
    public List<GameObject> allSceneItems;

    public bool isSelectStatus;
    /// <summary>
    /// Filled by EditSceneItem without duplicates while isSelectStatus is on, and cleared when a
    /// click hits a cell with no item.
    /// </summary>
    private List<SceneItemBase> childSceneItemBase = new List<SceneItemBase>();
    private Vector3 mCameraPos = Vector3.zero;
    private bool isClearHighlight = true;

    public static EditStatus status = EditStatus.Default; //编辑状态

    public EditStatus currentStatus;
    /// <summary>
    /// Sentinel (-10000, 0) meaning no previous cell; EditSceneItem resets it whenever a click
    /// selects nothing.
    /// </summary>
    private Vector2 lastItemPos = Vector2.left * 10000;
    public static SceneEditController Instance;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        editMesh.SetMeshItemListener(EditMode.SceneEdit, this);
        uiEditBar.SetEditButtonListener(this);
        editMesh.SetEditMeshItemListener(this);
    }

    // Update is called once per frame
    private void Update()
    {
        currentStatus = status;
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            // index is raised before use and wrapped by the modulo, so with three prefabs the
            // presses pick 1, 2, 0. allSceneItems must not be empty.
            if (currentSceneItem != null) Destroy(currentSceneItem.gameObject);
            index++;
            currentSceneItem = Instantiate(allSceneItems[index % allSceneItems.Count]).GetComponent<SceneItemBase>();
            currentSceneItem.HoldOn();
        }
    }

    /// <summary>
    ///     清空lastMeshItem周围的高亮
    /// </summary>
    private void ClearHighlight()
    {
        if (!InputController.Instance.IsClick && isClearHighlight && currentMeshItem != null)
        {
            isClearHighlight = false;
            currentMeshItem.InitColor();
            for (var i = 0; currentSceneItem != null && i < currentSceneItem.mChildBlockPos.Length; i++)
            {
                var item = editMesh.GetMeshItemInPos(currentSceneItem.mChildBlockPos[i] + currentMeshItem.index);
                if (item != null) item.InitColor();
            }
        }
        else
        {
            isClearHighlight = true;
        }
    }

    private void MousePassMesh()
    {
    }

    public void OnMouseEnter(MeshItem item)
    {
        currentMeshItem = item;
        if (currentSceneItem != null && item.status == MeshItemStatus.Occupy) return;
        //检查子物体是否正常
        if (currentSceneItem != null)
        {
            // The target anchor is the cell index plus the item position minus lastItemPos.
            // Example: an item at (5,5) grabbed on (6,5), cursor enters (7,5), target (6,5). That
            // cell and every child cell shifted alike must exist and be free, otherwise the item
            // stays put.
            var item1 = editMesh.GetMeshItemInPos(item.index + (currentSceneItem.mScenePos - lastItemPos));
            if (item1 == null || item1 != null && item1.status == MeshItemStatus.Occupy)
                return;
            for (var i = 0; i < currentSceneItem.mChildBlockPos.Length; i++)
            {
                var item2 =
                    editMesh.GetMeshItemInPos(item.index + currentSceneItem.mChildBlockPos[i] +
                                              (currentSceneItem.mScenePos - lastItemPos));
                if (item2 == null || item2 != null && item2.status == MeshItemStatus.Occupy)
                    return;
            }

            // In multi-select, every other group member must also fit after shifting by the cursor
            // cell minus the current item's position.
            for (var i = 0; i < childSceneItemBase.Count && isSelectStatus; i++)
            {
                if (childSceneItemBase[i] == currentSceneItem) continue;
                if (!CheckSceneItemMoveStatus(childSceneItemBase[i], item.index - currentSceneItem.mScenePos))
                    return;
            }
        }

        if (currentSceneItem == null)
            return;
        // A picked-up item becomes Drag only once the cursor reaches a cell other than its own
        // position.
        if (status == EditStatus.Change)
            if (currentSceneItem != null && currentSceneItem.mScenePos != item.index)
                status = EditStatus.Drag;
        // centerItem is never null here: with children it is the cell already checked above, and
        // without children it is the entered cell.
        MeshItem centerItem = null;
        if (currentSceneItem.mChildBlockPos.Length == 0)
        {
            centerItem = item;
        }
        else
        {
            centerItem = editMesh.GetMeshItemInPos(item.index + (currentSceneItem.mScenePos - lastItemPos));
        }

        // Reassigning Status, even to the same value, reruns the MeshItem setter, which recolors a
        // selected cell as free or occupied.
        centerItem.Status = item.Status;
        if (currentSceneItem.mChildBlockPos.Length != 0)
            for (var i = 0; currentSceneItem != null && i < currentSceneItem.mChildBlockPos.Length; i++)
            {
                var item1 =
                    editMesh.GetMeshItemInPos(currentSceneItem.mChildBlockPos[i] + item.index + (currentSceneItem.mScenePos -
                                              lastItemPos));
                if (item1 != null) item1.Status = item1.Status;
            }

        currentSceneItem.SetPos(item.index + (currentSceneItem.mScenePos - lastItemPos));
        // Other group members are freed, rekeyed and shifted by the same step. This reads
        // lastItemPos, so lastItemPos is updated only after this loop.
        if (childSceneItemBase.Contains(currentSceneItem) && isSelectStatus)
            for (var i = 0; i < childSceneItemBase.Count; i++)
            {
                if (childSceneItemBase[i] == currentSceneItem) continue;
                UpdateSceneMeshMoveStatus(childSceneItemBase[i], currentSceneItem.mScenePos - lastItemPos);

                childSceneItemBase[i]
                    .SetPos(currentSceneItem.mScenePos - lastItemPos + childSceneItemBase[i].mScenePos);
            }

        lastItemPos = item.index;

        // In Edit mode, entering a free cell with the button held places another copy through
        // HoldMouse when the item's batch is 1.
        if (status == EditStatus.Edit)
            if (item.status == MeshItemStatus.Free)
                HoldMouse(item);
    }

    public void OnMouseExit(MeshItem item)
    {
        UpdateMeshStatus(item);
    }

    private void UpdateSceneMeshMoveStatus(SceneItemBase sceneItem, Vector2 index)
    {
        editMesh.ResetMeshItem(sceneItem, MeshItemStatus.Free, true);
        editMesh.SetMeshItemKey(sceneItem, true);
    }

    /// <summary>
    /// True only when the shifted anchor and each shifted child cell exist and are not Occupy.
    /// Example: item at (2,2), child (1,0), pos (0,1) checks (2,3) and (3,3).
    /// </summary>
    private bool CheckSceneItemMoveStatus(SceneItemBase sceneItem, Vector2 pos)
    {
        MeshItem item1 = editMesh.GetMeshItemInPos(pos + sceneItem.mScenePos);
        if (item1 == null || (item1 != null && item1.status == MeshItemStatus.Occupy))
            return false;
        for (var i = 0; i < sceneItem.mChildBlockPos.Length; i++)
        {
            MeshItem item2 =
                editMesh.GetMeshItemInPos(sceneItem.mChildBlockPos[i] + pos + sceneItem.mScenePos);
            if (item2 == null || (item2 != null && item2.status == MeshItemStatus.Occupy))
                return false;
        }

        return true;
    }

    private void UpdateMeshStatus(MeshItem item)
    {
        // In Change or Drag the exited cell is deselected. For a multi-block held item, its anchor
        // and child cells are also recolored, and deselected in those modes.
        if (status == EditStatus.Change || status == EditStatus.Drag)
            item.SelectStatus = SelectStatus.Cancel;
        item.InitColor();

        if (currentSceneItem == null || currentSceneItem.mChildBlockPos.Length <= 0) return;
        var item1 = editMesh.GetMeshItemInPos(currentSceneItem.mScenePos);
        if (item1 != null)
            if (status == EditStatus.Change || status == EditStatus.Drag)
            {
                item1.SelectStatus = SelectStatus.Cancel;
                item1.InitColor();
            }

        for (var i = 0; i < currentSceneItem.mChildBlockPos.Length; i++)
        {
            var item2 =
                editMesh.GetMeshItemInPos(currentSceneItem.mChildBlockPos[i] + currentSceneItem.mScenePos);
            if (item2 != null)
            {
                if (status == EditStatus.Change || status == EditStatus.Drag)
                    item2.SelectStatus = SelectStatus.Cancel;
                item2.InitColor();
            }
        }
    }

    public void OnMouseDown(MeshItem item)
    {
        // A click on a placed item selects it instead of placing, and while moving an item a mouse
        // down never places.
        if (EditSceneItem(item) || status == EditStatus.Change)
            return;
        // Placement is refused with a tip once EditMesh reports the maximum count for this ID; the
        // text receives the item name and then the maximum.
        if (currentSceneItem != null)
            if (EditMesh.Instance.HasItemMuitlByID(currentSceneItem.ID, currentSceneItem.SceneItemInfo.maxCreateNum))
            {
                var text = ChartManager.Instance.GetTextInfoByID("300309").content;
                GameUtils.StrReplace(ref text, currentSceneItem.SceneItemInfo.sceneItemName);
                GameUtils.StrReplace(ref text, currentSceneItem.SceneItemInfo.maxCreateNum + "");
                UITipsWindow.Instance.ShowDialog(text, true);
                return;
            }

        currentMeshItem = item;

        mCameraPos = Input.mousePosition;
        if (currentSceneItem == null || editMesh.GetMeshItemInPos(item.index).Status == MeshItemStatus.Occupy)
            return;

        //检查子物体是否正常
        if (currentSceneItem.demandSpace.Length != 0)
        {
            for (var i = 0; i < currentSceneItem.demandSpace.Length; i++)
            {
                var space = editMesh.GetMeshItemInPos(currentSceneItem.demandSpace[i] + item.index);
                if (space == null || space.Status == MeshItemStatus.Occupy)
                    return;
            }
        }
        else
        {
            foreach (var item1 in currentSceneItem.mChildBlockPos)
            {
                var item2 = editMesh.GetMeshItemInPos(item1 + item.index);
                if (item2 == null || item2 != null && item2.Status == MeshItemStatus.Occupy)
                    return;
            }
        }

        currentSceneItem.name = currentSceneItem.GetComponent<SceneItemBase>().ID + "";
        item.Status = MeshItemStatus.Occupy;

        currentSceneItem.SetPos(item.index);
        editMesh.PutSceneItem(currentSceneItem);
        editMesh.SetMeshItemKey(currentSceneItem, false);
        // OnDragCreate listeners are told only when the item's own OnDragCreate returns true.
        if (currentSceneItem.OnDragCreate())
            for (var i = 0; i < editMesh.eidtMeshItemListeners.Count; i++)
                editMesh.eidtMeshItemListeners[i].OnDragCreate(currentSceneItem);
        // A fresh copy loaded by ID, with the same info and position, becomes the held item, so
        // placing can continue while the placed one stays in EditMesh.
        var nextItem = Instantiate(Resources.Load(currentSceneItem.ID) as GameObject).GetComponent<SceneItemBase>();
        nextItem.SceneItemInfo = currentSceneItem.SceneItemInfo;
        nextItem.SetPos(currentSceneItem.transform.position);
        currentSceneItem = nextItem;
        lastItemPos = item.index;
    }

    private void HoldMouse(MeshItem item)
    {
        if (Input.GetMouseButton(0) && currentSceneItem.SceneItemInfo.batch == 1)
            OnMouseDown(item);
    }

    public void OnMouseUp(MeshItem item)
    {
        // Drag ends as Change, so the branch below commits the current item and the other group
        // members, releases the hold and returns to Default; otherwise a held item keeps Edit.
        if (status == EditStatus.Drag) status = EditStatus.Change;
        if (status == EditStatus.Change && currentSceneItem != null)
        {
            editMesh.PutSceneItem(currentSceneItem);

            editMesh.SetMeshItemKey(currentSceneItem, false);
            for (var i = 0; i < childSceneItemBase.Count; i++)
            {
                if (childSceneItemBase[i] == currentSceneItem) continue;
                editMesh.PutSceneItem(childSceneItemBase[i]);
                editMesh.SetMeshItemKey(childSceneItemBase[i], false);
            }

            currentSceneItem = null;
            status = EditStatus.Default;
        }
        else if (currentSceneItem != null)
        {
            status = EditStatus.Edit;
        }
        else
        {
            status = EditStatus.Default;
        }
    }


    /// <summary>
    ///     清理occupier的keychain
    /// </summary>
    private void ClearMeshItemKey(SceneItemBase sItem)
    {
        var meshItem = editMesh.FindMeshItem(sItem.mScenePos);
        if (meshItem != null)
            meshItem.sceneItemKey = "";
        for (var i = 0; i < sItem.mChildBlockPos.Length; i++)
        {
            var item = editMesh.FindMeshItem(sItem.mChildBlockPos[i] + sItem.mScenePos);
            if (item != null)
                item.sceneItemKey = "";
        }
    }

    public void OnUISceneItemClick(UISceneItem item)
    {
        if (currentSceneItem != null)
        {
            currentSceneItem.TriggerDestroyEvent();
            Destroy(currentSceneItem.gameObject);
        }

        if (EditMesh.Instance.HasItemMuitlByID(item.sceneItemInfo.id, item.sceneItemInfo.maxCreateNum))
        {
            var text = ChartManager.Instance.GetTextInfoByID("300309").content;
            GameUtils.StrReplace(ref text, item.sceneItemInfo.sceneItemName);
            GameUtils.StrReplace(ref text, item.sceneItemInfo.maxCreateNum + "");
            UITipsWindow.Instance.ShowDialog(text, true);
            return;
        }

        // The item is loaded from Resources by ID. One frame later, through HTimer.FrameNext, it
        // is moved to (1000, 1000); OnMouseEnter later gives it a grid position.
        currentSceneItem = Instantiate(Resources.Load(item.sceneItemInfo.id) as GameObject).GetComponent<SceneItemBase>();
        StartCoroutine(HTimer.FrameNext(() =>
        {
            currentSceneItem.transform.position = new Vector3(1000, 1000);
            Debug.Log(item.sceneItemInfo.sceneItemName + currentSceneItem.transform.position);
        }));
        currentSceneItem.SceneItemInfo = item.sceneItemInfo;
        currentSceneItem.HoldOn();
        status = EditStatus.Edit;
    }

    public void SelectSceneItem(MeshItem item)
    {
    }

    private bool EditSceneItem(MeshItem item)
    {
        // Cells carry the key of the item occupying them. A hit selects that item; a miss clears
        // the group, resets lastItemPos and closes the edit window.
        var sceneItem = editMesh.GetSceneItem(item.sceneItemKey, false);
        if (sceneItem != null)
        {
            //一旦选中一个可以进入编辑的sceneItem之后要清空childSceneItem
            if (sceneItem.type != SceneItemTriggerType.Base)
            {
                // Only non-Base items cancel the current hold, join the group with their cells
                // freed in multi-select, and open the edit window; Base items are only picked up.
                CancleSelectItem();
                if (isSelectStatus)
                {
                    if (!childSceneItemBase.Contains(sceneItem)) childSceneItemBase.Add(sceneItem);
                    editMesh.ResetMeshItem(sceneItem, MeshItemStatus.Free, true);
                }

                UIEditController.Instance.DisplayEditItemWindow(sceneItem);
            }

            currentSceneItem = sceneItem;

            item.SetSelectColor();
            lastItemPos = item.index;
            // With lastItemPos on the clicked cell, the next OnMouseEnter moves the item by the
            // cursor's step.
            status = EditStatus.Change;
            return true;
        }

        childSceneItemBase.Clear();
        lastItemPos = Vector2.left * 10000;
        UIEditController.Instance.CloseEditItemWindow(sceneItem);
        return false;
    }

    /// <summary>
    ///     清掉现在存储的sceneItem
    /// </summary>
    public void CancleSelectItem()
    {
        (HWindowManager.Instance.GetWindow("Canvas_EditMain").GetChildPanel("Canvas_SceneItemBar") as UIEditBar)
            .ClearSelectStatus();
        if (currentSceneItem != null)
        {
            currentSceneItem.TriggerDestroyEvent();
            Destroy(currentSceneItem.gameObject);
        }

        currentSceneItem = null;
        status = EditStatus.Default;
    }


    /// <summary>
    ///     隐藏掉editPanel
    /// </summary>
    public void HideEditWindow()
    {
        editMesh.meshRoot.gameObject.SetActive(false);
    }

    /// <summary>
    ///     显示editPanel
    /// </summary>
    public void ShowEditWindow()
    {
        Debug.Log(EditMesh.Instance.meshRoot);
        HWindowManager.Instance.GetWindow("Canvas_EditMain").Display();
        EditMesh.Instance.meshRoot.SetActive(true);
        EditMesh.Instance.ShutDownPhysics();

        CharacterManager.Instance.DestroyPlayers();
        InitGame.status = GameStatus.Edit;


        InitGame.Instance.GameOver();
    }

    public void OnItemCreate(SceneItemBase item)
    {
        if(item is TwinItem)
        {
            (HWindowManager.Instance.GetWindow("Canvas_EditMain") as UIEditMainWindow).AddCodeText(item as TwinItem);
        }
        // Turns only the cells (isRotate false): rotate 90 runs one pass, 270 three and 0 none,
        // while 180 is skipped.
        if (item.sceneItemInfos.rotate != 180)
        {
            for (int i = 0; i < item.sceneItemInfos.rotate / 90; i++)
            {
                RotateSceneItem(item, false);
            }
        }
    }

    public void OnItemDestroy(SceneItemBase item)
    {
        // Renumbers the remaining twins of this ID in list order. For 1015, consecutive pairs
        // share a number (indices 0,1 → 1; 2,3 → 2); other IDs get i + 1.
        if (item is TwinItem)
        {
            string id = item.ID;
            List<SceneItemBase> ls = editMesh.FindAsSameItem2ID(id);
            if (ls != null)
            {
                for (int i = 0; i < ls.Count; i++)
                {
                    TwinItem t = ls[i] as TwinItem;
                    if(t.ID == "1015")
                        t.number = i / 2 + 1;
                    else
                        t.number = i + 1;
                }
            }
        }
    }

    /// <summary>
    /// 旋转Sceneitem
    /// </summary>
    public void RotateSceneItem(SceneItemBase item, bool isRotate = true)
    {
        List<Vector2> rotatedPos = new List<Vector2>();
        //检查
        foreach (Vector2 v in item.mChildBlockPos)
        {
            // (x, y) becomes (y, -x), a clockwise quarter turn about the anchor: (0,1) → (1,0).
            // Each target cell must exist and be unkeyed or carry this item's own "x-y" key, or
            // the rotation aborts with nothing changed.
            Vector2 rotateV = new Vector2(v.y, -v.x);
            MeshItem m = EditMesh.Instance.FindMeshItem(rotateV + item.mScenePos);
            if ((m != null && m.sceneItemKey == "") || (m != null && m.sceneItemKey != "" && m.sceneItemKey == item.mScenePos.x + "-" + item.mScenePos.y))
            {
                Debug.Log(m.sceneItemKey);
                rotatedPos.Add(rotateV);
            }
            else
            {
                Debug.Log("旋转失败");
                rotatedPos.Clear();
                return;
            }
        }
        // Old cells are freed before new ones are claimed, so cells in both sets end up occupied.
        // Cells where EditMesh still finds a scene item are left alone.
        foreach (Vector2 v in item.mChildBlockPos)
        {
            MeshItem m = EditMesh.Instance.FindMeshItem(v + item.mScenePos);
            SceneItemBase s = EditMesh.Instance.GetSceneItemOne(v + item.mScenePos);
            if (m != null && s == null)
            {
                m.sceneItemKey = "";
                m.status = MeshItemStatus.Free;
            }
        }
        foreach (Vector2 v in rotatedPos)
        {
            MeshItem m = EditMesh.Instance.FindMeshItem(v + item.mScenePos);
            if (m != null)
            {
                m.sceneItemKey = item.mScenePos.x + "-" + item.mScenePos.y;
                m.status = MeshItemStatus.Occupy;
            }
        }

        if (isRotate)
        {
            item.gameObject.transform.Rotate(Vector3.back, 90f);
            item.OnRotate();
        }
        item.mChildBlockPos = rotatedPos.ToArray();
    }

    private bool CheckIsRectangle(Vector2[] points)
    {
        bool isRect = true;
        float area = 0;
        float sidelen = 0;

        for(int i = 0; i < points.Length; ++i)
        {
            area += points[i].x;
            sidelen += points[i].y;
        }

        if (area + sidelen == 0)
            isRect = true;

        return isRect;
    }

    public void OnDragCreate(SceneItemBase item)
    {
        // Called from OnMouseDown's listener loop, currentSceneItem is still the item just placed.
        // With number above 0 it adds code text for it, its other twin, and a group's other twins.
        if(currentSceneItem.number > 0)
        {
            (HWindowManager.Instance.GetWindow("Canvas_EditMain") as UIEditMainWindow).AddCodeText(currentSceneItem as TwinItem);
            (HWindowManager.Instance.GetWindow("Canvas_EditMain") as UIEditMainWindow).AddCodeText((currentSceneItem as TwinItem).otherTwinItem);
            if(currentSceneItem is GroupSceneItem)
            {
                List<TwinItem> ls = (currentSceneItem as GroupSceneItem).groupOtherTwinItems;
                for (int i = 0; i < ls.Count; ++i)
                {
                    (HWindowManager.Instance.GetWindow("Canvas_EditMain") as UIEditMainWindow).AddCodeText(ls[i]);
                }
            }
        }
    }
}
