/*
 * Builds and manages a level editor's grid of x-by-y cell blocks, the scene items placed on that
 * grid, and the trigger wiring between those items, as a MonoBehaviour reached through the static
 * Instance. Blocks are kept in currentMeshs and found through FindMeshKey and FindMeshItem. Each
 * new block gets expand buttons from AddEnlargeButtonNew and an outer ring of walls from
 * InitBorderWall. Placed items live in currentSceneInfo under "x-y" keys of their anchor cell, and
 * PutSceneItem, GetSceneItem and the RemoveSceneItem overloads keep that map, the cells' status
 * and keys, and the trigger and receiver lists in step. Start runs Init, which builds the first
 * block and then, depending on the game status, creates a new map, reads a saved one or loads a
 * level for play; SaveMap writes the state back either locally or over HTTP.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Game.Basic.Tools;

public class EditMesh : MonoBehaviour {

    /// <summary>
    /// Limit on the number of blocks. In Restrict mode the span of block indices on each axis is
    /// held to screenSclae blocks (3 allows indices 0..2 or -1..1). In Free mode every expand
    /// button is hidden once meshTags holds screenSclae * screenSclae blocks (9 for 3).
    /// </summary>
    public int screenSclae = 3;
    //编辑关卡的id
    string mapUUID = "";

    /// <summary>
    /// Notified with OnItemCreate by ReadMap in the edit statuses, and with OnItemDestroy by
    /// RemoveSceneItem(SceneItemBase).
    /// </summary>
    public List<IEditMeshItemListener> eidtMeshItemListeners = new List<IEditMeshItemListener> ();
    List<SceneItemBase> currentSceneItems = new List<SceneItemBase> ();
    /// <summary>
    /// Placed items keyed by their anchor position as "x-y", so (3, 4) gives "3-4". Child cells of
    /// a multi-cell item are not keys here, but their MeshItem.sceneItemKey holds the same string.
    /// </summary>
    Dictionary<string, SceneItemBase> currentSceneInfo = new Dictionary<string, SceneItemBase> ();

    /// <summary>
    /// One listener per EditMode. The mouse handlers forward cell events only to the entry for the
    /// current editMode.
    /// </summary>
    Dictionary<EditMode, IMeshItemListener> meshListenermap = new Dictionary<EditMode, IMeshItemListener> ();

    /// <summary>
    /// Cell blocks keyed by the block origin's x and y joined with no separator, so origin (-10, 0)
    /// gives "-100". Each value is indexed [column][row], with column 0 at the origin's x.
    /// </summary>
    Dictionary<string, List<List<MeshItem>>> currentMeshs = new Dictionary<string, List<List<MeshItem>>> ();
    /// <summary>
    /// Block origins in creation order. SaveMap stores this list as meshInfo, and ReadMap replays
    /// it through EnlargeMesh.
    /// </summary>
    List<Position2> meshTags = new List<Position2> ();
    Queue<Process> buttonProcess = new Queue<Process> ();

    /// <summary>
    /// Expand buttons per block key and direction. AddButtonDirection uses Dictionary.Add, so each
    /// block holds at most one button per direction.
    /// </summary>
    Dictionary<string, Dictionary<DirectionType, SpriteButton>> buttonDirections = new Dictionary<string, Dictionary<DirectionType, SpriteButton>> ();
    Dictionary<string, string> sceneEventCache = new Dictionary<string, string> ();
    /// <summary>
    /// Filled by PutSceneItem without duplicates. BroadCastTrigger and SendCastTrigger match these
    /// by TriggerID and receivers by ReceiveID.
    /// </summary>
    List<IItemTriggerListener> itemTriggers = new List<IItemTriggerListener> ();
    List<IItemReceiverListener> itemReceivers = new List<IItemReceiverListener> ();

    private class Process {
        public List<SpriteButton> Deleted = new List<SpriteButton> ();

        public void AddDeletedButton (SpriteButton sb) {
            Deleted.Add (sb);
        }

        public static Process CreateProcess () {
            return new Process ();
        }

    }

    public GameObject meshBase;

    /// <summary>
    /// Read by EnlargeMesh when it gets no button, under the same origin-key format as
    /// currentMeshs. In that case the key must be present.
    /// </summary>
    public Dictionary<string, SpriteButton> allSpriteButtons = new Dictionary<string, SpriteButton> ();
    public GameObject meshRoot;
    public EditEnlargeType enlargeType;
    /// <summary>
    /// Block width (x) and height (y) in cells. Every block has x columns and y rows, and block
    /// origins are multiples of these.
    /// </summary>
    public int x, y;
    public Position2 currentSize;
    public static EditMesh Instance;
    public EditMode editMode;
    public bool isInitSet;

    public List<MetaValue> m_setInfo;
    public EditSceneInfo m_editSceneInfo;
    private FileIO fIO;

    /// <summary>
    /// Outer extents of all wall positions built so far. Both start at zero and are only moved
    /// outward by InitBorderWall.
    /// </summary>
    public Vector2 borderMax = Vector2.zero;

    public Vector2 borederMin = Vector2.zero;

    public string defaultName = "";

    private bool isNeedTOSave = false;

    public List<SceneItemBase> borderWallMap = new List<SceneItemBase> ();

    /// <summary>
    /// Handed to ChartManager.SaveScene on a local save. It is set by CurrentEditLevelPass and
    /// cleared by ChangeNeedSaveStatus.
    /// </summary>
    private bool isPassLevel = false;

    void Awake () {
        // Set in Awake so that other components can reach this editor from their own Start on.
        Instance = this;

        // Falls back to a fixed placeholder name when the user name is empty; otherwise the name
        // is the user name plus a suffix. InitMapSet and SaveMap use it as the default level name.
        defaultName = UserInfoManager.userinfo.username == "" ?
            "未命名" :
            UserInfoManager.userinfo.username + "的关卡";
    }

    /// <summary>
    /// Creates the origin block and its wall ring. Only currentMeshs is cleared here, so meshTags,
    /// buttonDirections and borderWallMap keep any earlier entries.
    /// </summary>
    public void InitMesh () {
        currentMeshs.Clear ();
        // addMesh runs first so that InitBorderWall's FindMeshItem can see the new cells and drop
        // walls that would sit on them.
        addMesh (new Position2 (0, 0));
        InitBorderWall (new Position2 (0, 0));
        InitStartPoint ();
    }

    public void SetEditMode (EditMode editMode) {
        // The stored mode decides which listener the mouse handlers call. The loop pushes the mode
        // into every cell of every block.
        this.editMode = editMode;
        foreach (var i in currentMeshs.Keys) {
            for (int j = 0; j < currentMeshs[i].Count; j++) {
                for (int k = 0; k < currentMeshs[i][j].Count; k++) {
                    currentMeshs[i][j][k].EditMode = editMode;
                }
            }
        }
    }

    public void SetEditMeshItemListener (IEditMeshItemListener listener) {
        eidtMeshItemListeners.Add (listener);
    }

    //初始化开始点
    void InitStartPoint () {

    }

    /// <summary>
    /// Records the direction on the button, because EnlargeMesh later reads it to work out the
    /// opposite side. Dictionary.Add throws if this block already has a button in that direction.
    /// </summary>
    void AddButtonDirection (string mesh, DirectionType direction, SpriteButton sbutton) {
        if (!buttonDirections.ContainsKey (mesh)) {
            buttonDirections.Add (mesh, new Dictionary<DirectionType, SpriteButton> ());
        }
        sbutton.direction = direction;
        buttonDirections[mesh].Add (direction, sbutton);
    }

    /// <summary>
    /// After the block at mesh is created, hides each existing neighbour's button that points at
    /// it. For example, with x = 10, the block at (mesh.x + 10, mesh.y) loses its Left button. Each
    /// lookup indexes buttonDirections directly, so every existing neighbour must have registered a
    /// button in that direction.
    /// </summary>
    void CheckMeshNearSpriteButtonActive (Position2 mesh) {
        if (currentMeshs.ContainsKey ((mesh.x + x) + "" + (mesh.y))) {
            buttonDirections[(mesh.x + x) + "" + (mesh.y)][DirectionType.Left]
                .Hide ();
        }

        if (currentMeshs.ContainsKey ((mesh.x - x) + "" + (mesh.y))) {
            buttonDirections[(mesh.x - x) + "" + (mesh.y)][DirectionType.Right]
                .Hide ();
        }

        if (currentMeshs.ContainsKey ((mesh.x) + "" + (mesh.y + y))) {
            buttonDirections[(mesh.x) + "" + (mesh.y + y)][DirectionType.Down]
                .Hide ();
        }

        if (currentMeshs.ContainsKey ((mesh.x) + "" + (mesh.y - y))) {
            buttonDirections[(mesh.x) + "" + (mesh.y - y)][DirectionType.Up]
                .Hide ();
        }
    }

    /// <summary>
    /// EnlargeMesh calls this with the direction opposite to the clicked button, so pos is the new
    /// block and direction points toward the far side of the grid. In Restrict mode, once the
    /// block-index span on that axis reaches screenSclae - 1, the blocks screenSclae - 1 steps away
    /// from pos lose their button in that direction. In Free mode every button is hidden once the
    /// block count reaches screenSclae squared.
    /// </summary>
    void HideButtonDirection (Position2 pos, DirectionType direction) {
        switch (enlargeType) {
            case EditEnlargeType.Restrict:
                switch (direction) {
                    case DirectionType.Up:
                        var rangeY = GetMeshVerticalRange ();
                        // Example: with screenSclae = 3 and y = 10, a Down click adds a block at y
                        // = -10. If the rows now span indices -1..1, blocks at y = -10 + 20 = 10
                        // hide their Up buttons, so no fourth row can be added.
                        if (rangeY.y - rangeY.x >= screenSclae - 1) {
                            var tags = meshTags.FindAll (
                                (v1) => {
                                    return v1.y == pos.y + (y) * (screenSclae - 1);
                                });
                            for (int i = 0; i < tags.Count; i++) {
                                var directionMap = buttonDirections[tags[i].x + "" + tags[i].y];
                                // The guard is needed because edge blocks may never have had a
                                // button in this direction; AddEnlargeButtonNew skips sides that
                                // already have a neighbour or lie outside the allowed span.
                                if (directionMap.ContainsKey (direction)) {
                                    directionMap[direction].Hide ();
                                }
                            }
                        }
                        break;
                    case DirectionType.Down:
                        var rangeY_1 = GetMeshVerticalRange ();
                        if (rangeY_1.y - rangeY_1.x >= screenSclae - 1) {
                            var tags = meshTags.FindAll (
                                (v1) => {
                                    return v1.y == pos.y - (y) * (screenSclae - 1);
                                });
                            for (int i = 0; i < tags.Count; i++) {
                                var directionMap = buttonDirections[tags[i].x + "" + tags[i].y];
                                if (directionMap.ContainsKey (direction)) {
                                    directionMap[direction].Hide ();
                                }
                            }
                        }
                        break;
                    case DirectionType.Left:
                        var rangeX = GetMeshHorizonRange ();
                        if (rangeX.y - rangeX.x >= screenSclae - 1) {
                            var tag = meshTags.FindAll (
                                (v1) => {
                                    // Left and Right mirror Up and Down on the x axis. Here the
                                    // column screenSclae - 1 blocks away from the new block is the
                                    // one that gets stripped.
                                    return v1.x == pos.x - (x) * (screenSclae - 1);
                                });
                            for (int i = 0; i < tag.Count; i++) {
                                var directionMap = buttonDirections[tag[i].x + "" + tag[i].y];
                                if (directionMap.ContainsKey (direction)) {
                                    directionMap[direction].Hide ();
                                }
                            }
                        }
                        break;
                    case DirectionType.Right:
                        var rangeX_1 = GetMeshHorizonRange ();
                        if (rangeX_1.y - rangeX_1.x >= screenSclae - 1) {
                            var tag = meshTags.FindAll (
                                (v1) => {
                                    return v1.x == pos.x + (x) * (screenSclae - 1);
                                });

                            for (int i = 0; i < tag.Count; i++) {

                                var directionMap = buttonDirections[tag[i].x + "" + tag[i].y];

                                if (directionMap.ContainsKey (direction)) {
                                    directionMap[direction].Hide ();
                                }
                            }
                        }
                        break;
                }
                break;
            case EditEnlargeType.Free:
                // meshTags already includes the block that was just added, because addMesh runs
                // before this call in EnlargeMesh.
                if (meshTags.Count >= screenSclae * screenSclae) {
                    foreach (var mesh in buttonDirections.Keys) {
                        foreach (var direction_1 in buttonDirections[mesh].Keys) {

                            buttonDirections[mesh][direction_1].Hide ();
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 向场景中放入一个物品
    /// </summary>
    public void AddSceneItem (SceneItemBase sceneItem) {
        currentSceneItems.Add (sceneItem);
    }

    /// <summary>
    /// 根据ID 查找物品
    /// </summary>
    public bool HasItemByID (string id) {
        var b = true;
        // Searches only the placed items in currentSceneInfo and returns true on the first item
        // whose ID matches.
        if (currentSceneInfo.Values.ToList ().Find (
                (v1) => {
                    return v1.ID == id;
                }) ==
            null) {
            b = false;
        }
        return b;
    }

    public bool HasItemByType (SceneItemType type) {
        var b = true;
        if (currentSceneInfo.Values.ToList ().Find (
                (v1) => {
                    return v1.itemtype == type;

                }) ==
            null) {
            b = false;
        }
        return b;
    }

    /// <summary>
    /// True when at least maxCount placed items have this id. A maxCount of 0 never returns true.
    /// For example, maxCount 2 with two matches gives true, and with one match gives false.
    /// </summary>
    public bool HasItemMuitlByID (string id, int maxCount) {
        var b = false;
        List<SceneItemBase> finds = currentSceneInfo.Values.ToList ().FindAll (
            (v1) => {
                return v1.ID == id;
            });

        if (maxCount != 0 && finds != null) {
            if (finds.Count >= maxCount) {
                b = true;
            }
        }
        return b;
    }

    /// <summary>
    /// 向场景中放入一个物品
    /// </summary>
    public void PutSceneItem (SceneItemBase sceneItem) {
        // The key comes from the anchor position. An existing entry under the same key is replaced
        // in the map.
        string key = sceneItem.mScenePos.x + "-" + sceneItem.mScenePos.y;
        if (currentSceneInfo.ContainsKey (key)) {
            currentSceneInfo.Remove (key);
        }
        currentSceneInfo.Add (key, sceneItem);
        // The key is written into the cells before ResetMeshItem marks the anchor and child cells
        // as Occupy and resets their colours.
        SetMeshItemKey (sceneItem);
        ResetMeshItem (sceneItem, MeshItemStatus.Occupy);
        sceneItem.OnChanged ();

        if (sceneItem is IItemTriggerListener) {
            var item = sceneItem as IItemTriggerListener;
            // The Contains check keeps an item from being listed twice when it is put back after
            // GetSceneItem, which leaves these lists untouched.
            if (!itemTriggers.Contains (item)) {
                itemTriggers.Add (item);
            }
        }

        if (sceneItem is IItemReceiverListener) {
            var item = sceneItem as IItemReceiverListener;
            if (!itemReceivers.Contains (item)) {
                itemReceivers.Add (item);
            }
        }
    }

    /// <summary>
    /// Passes one trigger's new state directly to every receiver on triggerID, without counting the
    /// other triggers. The Unactive modes receive the inverse of status. SingleUnactive instead
    /// receives whether exactly one trigger uses this id. The remaining modes receive status
    /// unchanged.
    /// </summary>
    public void SendCastTrigger (int triggerID, bool status) {
        var list = itemReceivers.FindAll (
            (v) => {
                return v.ReceiveID == triggerID;
            });
        var list1 = itemTriggers.FindAll (
            (v) => {
                return v.TriggerID == triggerID;
            });
        for (int i = 0; i < list.Count; i++) {
            if (list[i].ReceiveStatus == ReceiveStatus.SingleActive) {

                list[i].ReceiveMessage(triggerID,status);
                
            } else if (list[i].ReceiveStatus == ReceiveStatus.AllActive) {
                list[i].ReceiveMessage(triggerID,status);
            } else if (list[i].ReceiveStatus == ReceiveStatus.SingleUnactive) {
                
                list[i].ReceiveMessage(triggerID,list1.Count == 1);
                
            } else if (list[i].ReceiveStatus == ReceiveStatus.AllUnactive) {
                list[i].ReceiveMessage(triggerID,!status);
                
            }else if (list[i].ReceiveStatus == ReceiveStatus.AnyActive) {
                list[i].ReceiveMessage(triggerID,status);
                
            }else if (list[i].ReceiveStatus == ReceiveStatus.AnyUnactive) {
                list[i].ReceiveMessage(triggerID,!status);
                
            }
        }
    }
    public void BroadCastTrigger (int triggerID, bool status) {
        // A triggerID of 0 is ignored.
        if (triggerID == 0) {
            return;
        }
        var list = itemTriggers.FindAll (
            (v) => {
                return v.TriggerID == triggerID;
            });

        // Each receiver's value is derived from how many of the triggers sharing this id are
        // active. Example: three triggers with two active give SingleActive false, AllActive
        // false, SingleUnactive true, AllUnactive false, AnyActive true and AnyUnactive true.
        var activeCount = list.FindAll (
            (v) => {
                return v.Status;
            });

        var list1 = itemReceivers.FindAll (
            (v) => {
                return v.ReceiveID == triggerID;
            });

        if (list1 != null) {
            for (int i = 0; i < list1.Count; i++) {
                if (list1[i].ReceiveStatus == ReceiveStatus.SingleActive) {
                    
                    list1[i].ReceiveMessage(triggerID,activeCount.Count == 1);

                } else if (list1[i].ReceiveStatus == ReceiveStatus.AllActive) {
                    
                    // With no trigger on this id both counts are 0, so an AllActive receiver gets
                    // true.
                    list1[i].ReceiveMessage(triggerID,activeCount.Count == list.Count);

                } else if (list1[i].ReceiveStatus == ReceiveStatus.SingleUnactive) {

                    list1[i].ReceiveMessage(triggerID,list.Count - activeCount.Count == 1);

                } else if (list1[i].ReceiveStatus == ReceiveStatus.AllUnactive) {
                    
                    list1[i].ReceiveMessage(triggerID,activeCount.Count == 0);

                    Debug.Log("都处于非激活状态" + (list.Count - activeCount.Count));

                }else if (list1[i].ReceiveStatus == ReceiveStatus.AnyActive) {
                    
                    list1[i].ReceiveMessage(triggerID,activeCount.Count > 0);

                }else if (list1[i].ReceiveStatus == ReceiveStatus.AnyUnactive) {

                    list1[i].ReceiveMessage(triggerID,list.Count - activeCount.Count > 0);

                }
            }
        }
    }

    /// <summary>
    /// Frees the item's cells, drops it from both trigger lists and destroys it; a missing key does
    /// nothing. Unlike the SceneItemBase overload, it neither notifies eidtMeshItemListeners nor
    /// calls TriggerDestroyEvent.
    /// </summary>
    public void RemoveSceneItem (string key) {
        if (currentSceneInfo.ContainsKey (key)) {
            SceneItemBase sceneItem = currentSceneInfo[key];

            ResetMeshItem (sceneItem, MeshItemStatus.Free);
            itemTriggers.Remove (sceneItem as IItemTriggerListener);
            itemReceivers.Remove (sceneItem as IItemReceiverListener);

            GameObject.Destroy (sceneItem.gameObject);
            currentSceneInfo.Remove (key);
        }
    }
    public void RemoveSceneItem (SceneItemBase item) {
        // The cells are freed and the map entry removed before listeners and TriggerDestroyEvent
        // run, so those callbacks already see the item gone from currentSceneInfo.
        ResetMeshItem (item, MeshItemStatus.Free);
        currentSceneInfo.Remove (item.mScenePos.x + "-" + item.mScenePos.y);

        for (int i = 0; i < eidtMeshItemListeners.Count; i++)
        {
            eidtMeshItemListeners[i].OnItemDestroy (item);
        }

        Debug.Log ("删除：" + item.ID);

        item.TriggerDestroyEvent ();

        if (item is IItemTriggerListener) {
            itemTriggers.Remove (item as IItemTriggerListener);
        }

        if (item is IItemReceiverListener) {
            itemReceivers.Remove (item as IItemReceiverListener);
        }

        GameObject.Destroy (item.gameObject);
        item = null;
    }

    public void RemoveMesh (string key) {
        if (currentMeshs.ContainsKey (key)) {
            // All cells of a block share the container that addMesh created, so destroying the
            // parent of cell [0][0] removes the whole block. The block's buttons and walls are
            // left in place.
            GameObject.Destroy (currentMeshs[key][0][0].transform.parent.gameObject);
            currentMeshs.Remove (key);
            // meshTags entries are matched by rebuilding the same joined key string.
            meshTags.RemoveAll ((v1) => { return v1.x + "" + v1.y == key; });
        }
    }

    /// <summary>
    /// Lifts an item off the grid. The item is removed from the map, its cells are freed and their
    /// keys cleared. Its GameObject and trigger-list entries stay, so the caller can move it and
    /// call PutSceneItem again. With isSelectItem true, the cell colours are left as they are.
    /// </summary>
    public SceneItemBase GetSceneItem (string key, bool isSelectItem = false) {
        SceneItemBase returnBase = null;
        if (currentSceneInfo.ContainsKey (key)) {
            returnBase = currentSceneInfo[key];
            currentSceneInfo.Remove (key);
            ResetMeshItem (returnBase, MeshItemStatus.Free, !isSelectItem);
            SetMeshItemKey (returnBase, true);
        }
        return returnBase;
    }

    //获取编辑场景物体
    public SceneItemBase GetSceneItemOne (string key) {
        SceneItemBase returnBase = null;
        if (currentSceneInfo.ContainsKey (key)) {
            returnBase = currentSceneInfo[key];
        }
        return returnBase;
    }

    //获取编辑场景物体
    public SceneItemBase GetSceneItemOne (Vector2 index) {
        SceneItemBase returnBase = null;
        var key = index.x + "-" + index.y;
        if (currentSceneInfo.ContainsKey (key)) {
            returnBase = currentSceneInfo[key];
        }
        return returnBase;
    }

    public List<SceneItemBase> GetAllSceneItem () {
        // ToList returns a new list, so changing it does not change the map.
        return currentSceneInfo.Values.ToList ();
    }

    public bool IsNeedTOSave {
        get {
            return isNeedTOSave;
        }
    }

    public string MapUUID {
        get {
            return mapUUID;
        }
    }

    void Start () {
        Init ();
    }

    public void Init () {
        // Order matters: the origin block must exist before any ReadMap, because ReadMap's mesh
        // replay compares against meshTags, and item placement needs cells to write to.
        fIO = new FileIO (Application.streamingAssetsPath);

        InitMesh ();

        mapUUID = ChartManager.selectEditMap;

        // EditNet and the play statuses load the scene held by GameCenter rather than a local
        // save.
        if (GameCenter.Instance.GameStatus == GameStatus.EditNet) {
            ReadMap ("", GameCenter.Instance.mEditSceneInfo);
        } else if (GameCenter.Instance.GameStatus == GameStatus.Edit) {

            //初始化
            if (mapUUID == "") {
                // A new map gets a fresh GUID, which is also stored in ChartManager.selectEditMap,
                // plus the default settings. No ReadMap runs, so only the origin block exists.
                mapUUID = Guid.NewGuid ().ToString ();

                ChartManager.selectEditMap = mapUUID;
                InitMapSet ();
            } else {
                // isInitSet becomes true only on this path, where an existing local map is opened.
                isInitSet = true;
                ReadMap (mapUUID);
            }
        } else if (
            GameCenter.Instance.GameStatus == GameStatus.Gaming ||
            GameCenter.Instance.GameStatus == GameStatus.Story ||
            GameCenter.Instance.GameStatus == GameStatus.Challenge
        ) {
            // Play statuses load the level, build the game UI, hide meshRoot (the cells and expand
            // buttons are parented under it) and mark the run as Gaming. Test follows the same
            // path.
            ReadMap ("", GameCenter.Instance.mEditSceneInfo);
            InitGame.Instance.InitUI ();
            meshRoot.SetActive (false);

            InitGame.status = GameStatus.Gaming;
        } else if (GameCenter.Instance.GameStatus == GameStatus.Test) {
            ReadMap ("", GameCenter.Instance.mEditSceneInfo);
            InitGame.Instance.InitUI ();
            meshRoot.SetActive (false);

            InitGame.status = GameStatus.Gaming;
            Debug.Log ("++++++++++++++++++++++++++++++++");
        }
    }

    void Update () {

    }

    /// <summary>
    /// StartUpPhysics calls HoldOff on every placed item, and ShutDownPhysics calls HoldOn, which
    /// is the same call ReadMap makes on each item it creates.
    /// </summary>
    public void StartUpPhysics () {
        foreach (var i in currentSceneInfo.Keys) {
            currentSceneInfo[i].HoldOff ();
        }
    }

    public void ShutDownPhysics () {
        foreach (var i in currentSceneInfo.Keys) {
            currentSceneInfo[i].HoldOn ();
        }
    }

    public void SetMeshItemListener (EditMode editMode, IMeshItemListener listener) {
        // Dictionary.Add throws if a listener is already registered for this mode.
        meshListenermap.Add (editMode, listener);
    }

    /// <summary>
    /// Cell hover handler that addMesh wires to every cell. It is ignored unless InputController
    /// reports IsClick, and is then forwarded to the listener for the current editMode. That
    /// listener must be registered, or the indexer throws.
    /// </summary>
    private void MouseEnterItem (MeshItem item) {
        if (!InputController.Instance.IsClick) {
            return;
        }

        if (meshListenermap != null) {
            meshListenermap[editMode].OnMouseEnter (item);
        }
    }

    private void MouseExitItem (MeshItem item) {
        if (!InputController.Instance.IsClick) {
            return;
        }

        if (meshListenermap != null) {
            // Exit events are forwarded only in EventEdit mode; the other modes ignore them.
            if (editMode == EditMode.EventEdit) {
                meshListenermap[editMode].OnMouseExit (item);
            }
        }
    }

    private void MousePressItem (MeshItem item) {
        if (!InputController.Instance.IsClick) {
            return;
        }

        if (meshListenermap != null) {
            meshListenermap[editMode].OnMouseDown (item);
        }
    }

    //MousePressUpItem
    private void MousePressUpItem (MeshItem item) {
        if (!InputController.Instance.IsClick) {
            return;
        }

        if (meshListenermap != null) {

            meshListenermap[editMode].OnMouseUp (item);
        }
    }

    /// <summary>
    /// Returns null when the position lies outside every existing block.
    /// </summary>
    public MeshItem GetMeshItemInPos (Vector2 pos) {
        return FindMeshItem (pos);
    }

    public void SetSetInfo (List<MetaValue> setInfo) {
        m_setInfo = setInfo;
    }

    public void SaveMap () {
        EditSceneInfo editSceneInfo = new EditSceneInfo ();
        // meshInfo shares the meshTags list rather than copying it.
        editSceneInfo.meshInfo = meshTags;
        List<SceneItemInfo> list = new List<SceneItemInfo> ();
        foreach (var item in currentSceneInfo.Keys) {
            SceneItemInfo current = currentSceneInfo[item].GetSceneItemInfo ();
            list.Add (current);
        }
        editSceneInfo.SceneInfo = list;

        // When no settings exist, four defaults are written. This is fewer than InitMapSet
        // creates: there is no description, difficulty or type entry.
        if (m_setInfo == null) {
            editSceneInfo.setInfo = new List<MetaValue> ();
            MetaValue jueSeSet = new MetaValue ();
            jueSeSet.tag = "set_Roles";
            jueSeSet.value = "[0,1,2]";
            editSceneInfo.setInfo.Add (jueSeSet);
            MetaValue jiangchiSet = new MetaValue ();
            jiangchiSet.tag = "set_jiangchi";
            jiangchiSet.value = "0";
            editSceneInfo.setInfo.Add (jiangchiSet);
            MetaValue zhutiSet = new MetaValue ();
            zhutiSet.tag = "set_zhuti";
            zhutiSet.value = "0";
            editSceneInfo.setInfo.Add (zhutiSet);

            MetaValue levelName = new MetaValue ();
            levelName.tag = "set_LevelName";
            levelName.value = defaultName;
            editSceneInfo.setInfo.Add (levelName);
        } else {
            editSceneInfo.setInfo = m_setInfo;
        }

        // Network save: a screenshot is captured first, then a confirmation dialog is shown. On
        // confirm, a waiting dialog appears and the post is sent. The last lambda builds the
        // payload for that post.
        if (GameCenter.Instance.GameStatus == GameStatus.EditNet) {

            Debug.Log ("保存中");

            UIEditController.Instance.CaptureCurrentScene (
                (textureInfo) => {

                    UITipsWindow.Instance.ShowDialog (
                        "保存会替换您之前的网络存档，您确定要保存吗？",
                        () => {
                            //保存
                            UITipsWindow.Instance.ShowDialog (
                                "正在保存中请稍后。。。",
                                () => {

                                },
                                ""
                            );
                            BerryNetObj.Instance.HttpPostBytes (
                                HttpUrls.GetURL ("edit_level"),
                                (bytes) => {
                                    UITipsWindow.Instance.ShowDialog ("保存成功！", true);

                                },
                                (error) => {
                                    UITipsWindow.Instance.ShowDialog (
                                        error,
                                        () => {
                                            UITipsWindow.Instance.Shut ();
                                        },
                                        ""
                                    );
                                },
                                () => {
                                    XUploadMapData xUploadMapData = new XUploadMapData ();
                                    MessageData messageData = new MessageData ();
                                    // The screenshot is attached to editSceneInfo only when this
                                    // builder runs. The whole info is then serialized into
                                    // mapbytes; the level id comes from
                                    // GameCenter.currentNetlevelItem and the user id from
                                    // XUserInfoManager.
                                    editSceneInfo.AddExtraSceneData (new ExtraSceneData (1, textureInfo));
                                    messageData.AddObject (editSceneInfo);
                                    xUploadMapData.mapbytes = messageData.ToDataBytes ().ToList ();

                                    Debug.Log(xUploadMapData.mapbytes.Count);

                                    xUploadMapData.levelName = "";
                                    xUploadMapData.LUUID =
                                        GameCenter.Instance.currentNetlevelItem.levelId + "";
                                    xUploadMapData.uid = XUserInfoManager.XUserInfo.id;
                                    xUploadMapData.description = "";
                                    xUploadMapData.jackpot = 0;

                                    return xUploadMapData;
                                }
                            );
                        },
                        () => {
                            UITipsWindow.Instance.Shut ();
                        }
                    );
                }
            );
        } else if (GameCenter.Instance.GameStatus == GameStatus.Edit) {
            Debug.Log ("保存关卡至本地");

            UIEditController.Instance.CaptureCurrentScene (
                (textureInfo) => {
                    // The local save runs through an HTimer.FrameNext coroutine. SaveScene reads
                    // isPassLevel before ChangeNeedSaveStatus(false) clears it.
                    StartCoroutine (
                        HTimer.FrameNext (
                            () => {
                                //生成媒体
                                editSceneInfo.AddExtraSceneData (
                                    new ExtraSceneData (1, textureInfo)
                                );

                                ChartManager.Instance.SaveScene (
                                    mapUUID, editSceneInfo, isPassLevel
                                );
                                ChangeNeedSaveStatus (false);
                            }
                        )
                    );
                }
            );
        }
    }

    /// <summary>
    /// Creates the seven default settings used for a new map. The level name comes from
    /// defaultName, which Awake sets.
    /// </summary>
    public void InitMapSet () {
        m_setInfo = new List<MetaValue> ();
        MetaValue jueSeSet = new MetaValue ();
        jueSeSet.tag = "set_Roles";
        jueSeSet.value = "[0,1,2]";
        m_setInfo.Add (jueSeSet);
        MetaValue jiangchiSet = new MetaValue ();
        jiangchiSet.tag = "set_jiangchi";
        jiangchiSet.value = "0";
        m_setInfo.Add (jiangchiSet);
        MetaValue zhutiSet = new MetaValue ();
        zhutiSet.tag = "set_zhuti";
        zhutiSet.value = "0";
        m_setInfo.Add (zhutiSet);

        MetaValue levelName = new MetaValue ();
        levelName.tag = "set_LevelName";
        levelName.value = defaultName;
        m_setInfo.Add (levelName);

        MetaValue descripeV = new MetaValue ();
        descripeV.tag = "set_describe";
        descripeV.value = "关卡描述";
        m_setInfo.Add (descripeV);

        MetaValue levelDifficulty = new MetaValue ();
        levelDifficulty.tag = "set_levelDifficulty";
        levelDifficulty.value = "0";
        m_setInfo.Add (levelDifficulty);

        MetaValue levelType = new MetaValue ();
        levelType.tag = "set_levelType";
        levelType.value = "0";
        m_setInfo.Add (levelType);
    }

    public void ChangeLevelName (string levelName) {
        if (m_setInfo != null) {
            // Find returns null when no set_LevelName entry exists, and the .value assignment then
            // throws. Both default sets include that entry.
            m_setInfo.Find (
                (v1) => {
                    return v1.tag == "set_LevelName";
                }).value = levelName;
        }
    }

    /// <summary>
    /// Loads from mapInfo when one is given, and otherwise from ChartManager.ReadScene(saveName).
    /// Items already placed are cleared, but blocks are not.
    /// </summary>
    public void ReadMap (string saveName, EditSceneInfo mapInfo = null) {

        EditSceneInfo editSceneInfo = null;

        if (mapInfo != null) {
            editSceneInfo = mapInfo;
        } else {
            editSceneInfo = ChartManager.Instance.ReadScene (saveName);
        }
        m_editSceneInfo = editSceneInfo;
        m_setInfo = editSceneInfo.setInfo;
        //清理场景
        ClearScene ();
        // The theme comes from set_zhuti, or 0 when that entry is missing. A value that is not an
        // integer makes int.Parse throw.
        var zhuti =
            m_setInfo.Find (
                (v1) => {
                    return v1.tag == "set_zhuti";
                }) ==
            null ?
            0 :
            int.Parse (
                m_setInfo.Find (
                    (v1) => {
                        return v1.tag == "set_zhuti";
                    }).value
            );

        BackGroundEffect.instance.ChangeBackground (zhuti);

        List<Position2> meshs = editSceneInfo.meshInfo;
        //初始化矩阵
        for (int i = 0; i < meshs.Count; i++) {
            // Replays saved block origins, skipping any index where meshTags already holds the
            // same origin. After InitMesh, meshTags[0] is (0, 0), so a save listing (0, 0) and
            // (10, 0) only enlarges for (10, 0).
            if (meshTags.Count <= i || !meshTags[i].Equles (meshs[i])) {
                // EnlargeMesh without a button looks up allSpriteButtons, so that dictionary needs
                // an entry for this origin.
                EnlargeMesh (meshs[i]);
            }
        }

        //放置场景物体
        for (int i = 0; i < editSceneInfo.SceneInfo.Count; i++) {
            string id = editSceneInfo.SceneInfo[i].id;
            // Entries with these ids, or an empty id, are not instantiated.
            if (id != "endpoint" && id != "Point" && id != "") {
                GameObject gb =
                    Instantiate (
                        AssetManager.Instance.LoadGameObject (id)
                    );
                SceneItemBase sceneItem = gb.GetComponent<SceneItemBase> ();
                // Order per item: HoldOn, restore the saved state, attach chart data, then
                // PutSceneItem, which keys the item by mScenePos as it stands after
                // InitSceneItemInfo, and finally OnCreate.
                sceneItem.HoldOn ();
                // 自动初始化子物体
                sceneItem.InitSceneItemInfo (editSceneInfo.SceneInfo[i]);
                sceneItem.SceneItemInfo =
                    ChartManager.Instance.FindSceneItemChart (id);

                PutSceneItem (sceneItem);

                sceneItem.OnCreate ();

                // Listeners hear about loaded items only in Edit or EditNet.
                if (eidtMeshItemListeners != null) {
                    if (
                        GameCenter.Instance.GameStatus == GameStatus.Edit ||
                        GameCenter.Instance.GameStatus == GameStatus.EditNet
                    ) {
                        for (int k = 0; k < eidtMeshItemListeners.Count; k++) {
                            eidtMeshItemListeners[k].OnItemCreate (sceneItem);
                        }
                    }
                }
            }
        }

        // OnCreateEndAll runs only after every item has been placed, so each item sees the full
        // set.
        foreach (var sItem in currentSceneInfo.Keys) {
            currentSceneInfo[sItem].OnCreateEndAll ();
        }

        InitRelationItem ();

    }

    //初始化关联物品 开关机关
    void InitRelationItem () {
        
        // Numbers the items with ID "1015" from 1 upward in currentSceneInfo's enumeration order.
        // For example, three such items get 1, 2 and 3. Dictionary does not define that order.
        var list = currentSceneInfo.Values.ToList ().FindAll (
            (v1) => {
                return v1.ID == "1015";
            });
        
        List<SceneItemBase> finds = new List<SceneItemBase>();

        int count = 0;
        for (int i = 0; list != null && i < list.Count; i++) {
            if(!finds.Contains(list[i])){
                list[i].number = ++ count;

                finds.Add(list[i]);
            }
        }
    }

    //重置地图格子关联
    public void ResetMeshItem (SceneItemBase sib, MeshItemStatus status, bool isResetColor = true) {
        //如果状态是子物体就锁定为中心 true
        bool isLock = sib.mChildBlockPos.Length != 0;

        // The anchor cell must exist, because it is used without a null check. Child cells sit at
        // mScenePos plus each offset: anchor (4, 2) with child (1, 0) gives cell (5, 2).
        var item1 = FindMeshItem (sib.mScenePos);
        item1.Status = status;

        // Freeing a cell also clears its item key, so a later lookup through the cell finds no
        // item.
        if (status == MeshItemStatus.Free) {
            item1.sceneItemKey = "";
        }
        if (isResetColor) {
            item1.InitColor ();
        }
        //获取非中心元素的关联关系
        for (int i = 0; i < sib.mChildBlockPos.Length; i++) {

            var v = sib.mChildBlockPos[i] + sib.mScenePos;
            MeshItem item = FindMeshItem (v);

            if (item != null) {
                item.Status = status;
                if (status == MeshItemStatus.Free) {
                    item.sceneItemKey = "";
                }
            } else {
                // A missing child cell ends the loop, leaving any later child cells unchanged.
                return;
            }
            if (isResetColor) {
                FindMeshItem (v).InitColor ();
            }
        }
    }

    //重置地图格子颜色
    public void ResetMeshItemColor (SceneItemBase sib, int type) {
        // Type 0 applies the select colour and any other value applies the disabled colour. Every
        // cell the item covers must exist, since none of the lookups are checked for null.
        if (type == 0) {
            FindMeshItem (sib.mScenePos).SetSelectColor ();
        } else {
            FindMeshItem (sib.mScenePos).SetDisabledColor ();
        }
        //获取非中心元素的关联关系
        for (int i = 0; i < sib.mChildBlockPos.Length; i++) {
            var v = sib.mChildBlockPos[i] + sib.mScenePos;
            if (type == 0) {
                FindMeshItem (v).SetSelectColor ();
            } else {
                FindMeshItem (v).SetDisabledColor ();
            }
        }
    }

    public void ResetMesh () {
        // Marks the cells of every placed item as Occupy again and resets their colours.
        foreach (var key in currentSceneInfo.Keys) {
            ResetMeshItem (currentSceneInfo[key], MeshItemStatus.Occupy);
        }
    }

    public void ClearScene () {

        // Keys are copied first because removing entries from a Dictionary while enumerating it
        // throws InvalidOperationException. The trigger lists and listeners are not touched.
        List<string> toRemoves = new List<string> ();
        foreach (var key in currentSceneInfo.Keys) {
            toRemoves.Add (key);
        }
        for (int i = 0; i < toRemoves.Count; ++i) {
            ResetMeshItem (currentSceneInfo[toRemoves[i]], MeshItemStatus.Free);
            SetMeshItemKey (currentSceneInfo[toRemoves[i]], true);
            GameObject.Destroy (currentSceneInfo[toRemoves[i]].gameObject);

            currentSceneInfo.Remove (toRemoves[i]);
        }
    }

    //初始化边缘墙壁
    public void InitBorderWall (Position2 point) {
        Sprite sprite = Resources.Load<Sprite> ("Texture/block4_default");
        Sprite sprite1 = Resources.Load<Sprite> ("Texture/block4_default");
        Sprite spriteBotton = Resources.Load<Sprite> ("Texture/block4_default");

        GameObject prefab = Resources.Load ("wall") as GameObject;

        for (int i = -1; i < x + 1; i++) {
            var item = GameObject.Instantiate (prefab).GetComponent<SceneItemBase> ();
            item.SetPos (new Vector2 (point.x + i, point.y + y), false);
            item.GetComponent<SpriteRenderer> ().sprite = sprite1;

            borderWallMap.Add (item);
        }

        for (int i = -1; i < y + 1; i++) {
            var item = GameObject.Instantiate (prefab).GetComponent<SceneItemBase> ();
            item.SetRotate (270);
            item.SetPos (new Vector2 (point.x - 1, point.y + i), false);
            item.GetComponent<SpriteRenderer> ().sprite = sprite;
            borderWallMap.Add (item);
        }

        for (int i = -1; i < y + 1; i++) {
            var item = GameObject.Instantiate (prefab).GetComponent<SceneItemBase> ();
            item.SetPos (new Vector2 (point.x + x, point.y + i), false);
            item.SetRotate (90);

            item.GetComponent<SpriteRenderer> ().sprite = sprite;
            borderWallMap.Add (item);
        }
        for (int i = -1; i < x + 1; i++) {
            for (int j = 1; j < 4; j++) {
                var item = GameObject.Instantiate (prefab).GetComponent<SceneItemBase> ();
                item.SetPos (new Vector2 (point.x + i, point.y - j), false);
                item.GetComponent<SpriteRenderer> ().sprite = sprite;
                borderWallMap.Add (item);
            }
        }

        // Walls on a cell of any existing block are destroyed, including walls from earlier calls
        // that the new block now covers. As a result, adjacent blocks have no wall between them.
        var finds = new List<SceneItemBase> ();
        for (int i = 0; i < borderWallMap.Count; i++) {
            var item = FindMeshItem (borderWallMap[i].mScenePos);
            if (item != null) {
                finds.Add (borderWallMap[i]);
            }
        }
        for (int i = 0; i < finds.Count; i++) {
            borderWallMap.Remove (finds[i]);
            GameObject.Destroy (finds[i].gameObject);

        }

        // Extents are scanned over all remaining walls. Because they start at zero and only move
        // outward, they never shrink when walls are removed.
        for (int i = 0; i < borderWallMap.Count; i++) {
            if (borderMax.x < borderWallMap[i].mScenePos.x) {
                borderMax.x = borderWallMap[i].mScenePos.x;
            }

            if (borderMax.y < borderWallMap[i].mScenePos.y) {
                borderMax.y = borderWallMap[i].mScenePos.y;
            }

            if (borederMin.x > borderWallMap[i].mScenePos.x) {
                borederMin.x = borderWallMap[i].mScenePos.x;
            }

            if (borederMin.y > borderWallMap[i].mScenePos.y) {
                borederMin.y = borderWallMap[i].mScenePos.y;
            }
        }
    }

    public void EnlargeMesh (Position2 startPos, SpriteButton sbutton = null) {

        if (sbutton == null) {
            sbutton =
                allSpriteButtons[startPos.x + "" + startPos.y];
        }

        // The clicked button is hidden before the block is added, since its side now has a
        // neighbour.
        sbutton.Hide ();

        // Down is kept as the result when the button's direction is none of the four cases.
        DirectionType oppositeDirection = DirectionType.Down;

        switch (sbutton.direction) {
            case DirectionType.Down:
                oppositeDirection = DirectionType.Up;
                break;
            case DirectionType.Up:
                oppositeDirection = DirectionType.Down;
                break;
            case DirectionType.Left:
                oppositeDirection = DirectionType.Right;
                break;
            case DirectionType.Right:
                oppositeDirection = DirectionType.Left;
                break;
        }

        // addMesh runs first, so that HideButtonDirection's range checks count the new block and
        // InitBorderWall can see its cells.
        addMesh (startPos);

        HideButtonDirection (startPos, oppositeDirection);
        InitBorderWall (startPos);
    }

    //add Mesh
    private void addMesh (Position2 startPos) {
        // The tag is added first so that the range calls in AddEnlargeButtonNew count this block.
        // The currentMeshs entry is added last, so AddEnlargeButtonNew's neighbour checks never
        // see the block itself.
        meshTags.Add (startPos);
        List<List<MeshItem>> newMesh = new List<List<MeshItem>> ();

        // Container for this block's cells, parented to meshRoot. RemoveMesh destroys it through a
        // cell's parent.
        Transform par = GameObject.Instantiate (new GameObject ()).transform;
        par.SetParent (meshRoot.transform);

        for (int i = startPos.x; i < x + startPos.x; i++) {
            List<MeshItem> newMeshLiteral = new List<MeshItem> ();
            for (int j = startPos.y; j < y + startPos.y; j++) {
                MeshItem meshItem =
                    GameObject.Instantiate (meshBase).GetComponent<MeshItem> ();

                // Cells sit at world (i, j) with z = -1, so world position, index and grid
                // coordinate are the same numbers.
                meshItem.transform.position = new Vector3 (i, j, -1);

                meshItem.transform.SetParent (par);

                meshItem.index = new Vector2 (i, j);

                // Each of the cell's four mouse events is routed to the matching handler above.
                meshItem.onMouseEnterItem +=
                    new MeshItem.OnMouseEnterItem (MouseEnterItem);
                meshItem.onMouseExitItem +=
                    new MeshItem.OnMouseExitItem (MouseExitItem);
                meshItem.onMouseDownItem +=
                    new MeshItem.OnMouseDownItem (MousePressItem);
                meshItem.onMouseUpItem +=
                    new MeshItem.OnMouseUpItem (MousePressUpItem);

                newMeshLiteral.Add (meshItem);
            }
            newMesh.Add (newMeshLiteral);
        }

        AddEnlargeButtonNew (startPos);

        currentMeshs.Add (startPos.x + "" + startPos.y, newMesh);
    }

    //增加四个方向的扩展按钮
    public void AddEnlargeButtonNew (Position2 startPos) {
        // Block index of this origin by integer division: startPos (-10, 20) with x = y = 10 gives
        // (-1, 2). Each of the four sides below follows the same pattern. A side with no neighbour
        // block gets a button when the span on that axis is below screenSclae - 1 or the mode is
        // Free. Otherwise it gets one only when this block is not already on that edge of the
        // span, so a full axis only accepts blocks that fill gaps.
        Vector3 meshIndex = new Vector3 (startPos.x / x, startPos.y / y);

        //左
        if (!currentMeshs.ContainsKey ((startPos.x - x) + "" + (startPos.y))) {
            var dX = GetMeshHorizonRange ();
            if (dX.y - dX.x < screenSclae - 1 || enlargeType == EditEnlargeType.Free) { //如果当前的范围内屏幕已找到最大,或者装弹
                // The target origin is startPos plus the unit step (-1, 0), combined with the
                // block size through Position2's * operator, and it is handed to the button by
                // SetNextPos.
                var next = startPos + new Position2 (-1, 0) * new Position2 (x, y);
                var buttonObject = GameObject.Instantiate (Resources.Load ("EnlargeButton") as GameObject);
                var spriteButton = buttonObject.GetComponent<SpriteButton> ();
                spriteButton.SetNextPos (next);
                // The Left button sits one cell left of the block and is vertically centred; y / 2
                // is integer division, so y = 7 gives 3. It is rotated 180 degrees, while Right is
                // unrotated, Up is rotated 270 and Down 90.
                buttonObject.transform.position = new Vector3 (startPos.x - 1, startPos.y + y / 2, -1);
                buttonObject.transform.Rotate (Vector3.back, 180);
                buttonObject.transform.SetParent (meshRoot.transform);

                AddButtonDirection (
                    startPos.x + "" + startPos.y,
                    DirectionType.Left, spriteButton);

            } else {
                // Example: with screenSclae = 3 and blocks at x indices 0..2, a block at index 1
                // with no left neighbour gets a Left button because 1 > 0, while a block at index
                // 0 does not.
                if (meshIndex.x > dX.x) {
                    var next = startPos + new Position2 (-1, 0) * new Position2 (x, y);
                    var buttonObject = GameObject.Instantiate (Resources.Load ("EnlargeButton") as GameObject);
                    var spriteButton = buttonObject.GetComponent<SpriteButton> ();
                    spriteButton.SetNextPos (next);
                    buttonObject.transform.position = new Vector3 (startPos.x - 1, startPos.y + y / 2, -1);
                    buttonObject.transform.Rotate (Vector3.back, 180);

                    buttonObject.transform.SetParent (meshRoot.transform);

                    AddButtonDirection (
                        startPos.x + "" + startPos.y,
                        DirectionType.Left, spriteButton);
                }
            }
        }

        //右
        if (!currentMeshs.ContainsKey ((startPos.x + x) + "" + (startPos.y))) {
            var dX = GetMeshHorizonRange ();
            if (dX.y - dX.x < screenSclae - 1 || enlargeType == EditEnlargeType.Free) { //如果当前的范围内屏幕已找到最大,或者装弹
                var next = startPos + new Position2 (1, 0) * new Position2 (x, y);
                var buttonObject = GameObject.Instantiate (Resources.Load ("EnlargeButton") as GameObject);
                var spriteButton = buttonObject.GetComponent<SpriteButton> ();
                spriteButton.SetNextPos (next);
                buttonObject.transform.position = new Vector3 (startPos.x + x, startPos.y + y / 2, -1);
                buttonObject.transform.SetParent (meshRoot.transform);

                AddButtonDirection (
                    startPos.x + "" + startPos.y,
                    DirectionType.Right, spriteButton);

            } else {
                if (meshIndex.x < dX.y) {
                    var next = startPos + new Position2 (1, 0) * new Position2 (x, y);
                    var buttonObject = GameObject.Instantiate (Resources.Load ("EnlargeButton") as GameObject);
                    var spriteButton = buttonObject.GetComponent<SpriteButton> ();
                    spriteButton.SetNextPos (next);
                    buttonObject.transform.position = new Vector3 (startPos.x + x, startPos.y + y / 2, -1);
                    buttonObject.transform.SetParent (meshRoot.transform);

                    AddButtonDirection (
                        startPos.x + "" + startPos.y,
                        DirectionType.Right, spriteButton);
                }
            }
        }

        //上
        if (!currentMeshs.ContainsKey ((startPos.x) + "" + (startPos.y + y))) {
            var dY = GetMeshVerticalRange ();
            if (dY.y - dY.x < screenSclae - 1 || enlargeType == EditEnlargeType.Free) { //如果当前的范围内屏幕已找到最大,或者装弹
                var next = startPos + new Position2 (0, 1) * new Position2 (x, y);
                var buttonObject = GameObject.Instantiate (Resources.Load ("EnlargeButton") as GameObject);
                var spriteButton = buttonObject.GetComponent<SpriteButton> ();
                spriteButton.SetNextPos (next);
                buttonObject.transform.position = new Vector3 (startPos.x + x / 2, startPos.y + y, -1);
                buttonObject.transform.Rotate (Vector3.back, 270);
                buttonObject.transform.SetParent (meshRoot.transform);

                AddButtonDirection (
                    startPos.x + "" + startPos.y,
                    DirectionType.Up, spriteButton);

            } else {
                if (meshIndex.y < dY.y) {
                    var next = startPos + new Position2 (0, 1) * new Position2 (x, y);
                    var buttonObject = GameObject.Instantiate (Resources.Load ("EnlargeButton") as GameObject);
                    var spriteButton = buttonObject.GetComponent<SpriteButton> ();
                    spriteButton.SetNextPos (next);
                    buttonObject.transform.position = new Vector3 (startPos.x + x / 2, startPos.y + y, -1);
                    buttonObject.transform.Rotate (Vector3.back, 270);
                    buttonObject.transform.SetParent (meshRoot.transform);

                    AddButtonDirection (
                        startPos.x + "" + startPos.y,
                        DirectionType.Up, spriteButton);
                }
            }
        }

        //下
        if (!currentMeshs.ContainsKey ((startPos.x) + "" + (startPos.y - y))) {
            var dY = GetMeshVerticalRange ();
            if (dY.y - dY.x < screenSclae - 1 || enlargeType == EditEnlargeType.Free) { //如果当前的范围内屏幕已找到最大,或者装弹
                var next = startPos + new Position2 (0, -1) * new Position2 (x, y);
                var buttonObject = GameObject.Instantiate (Resources.Load ("EnlargeButton") as GameObject);
                var spriteButton = buttonObject.GetComponent<SpriteButton> ();
                spriteButton.SetNextPos (next);
                buttonObject.transform.position = new Vector3 (startPos.x + x / 2, startPos.y - 1, -1);
                buttonObject.transform.Rotate (Vector3.back, 90);

                buttonObject.transform.SetParent (meshRoot.transform);

                AddButtonDirection (
                    startPos.x + "" + startPos.y,
                    DirectionType.Down, spriteButton);
            } else {
                if (meshIndex.y > dY.x) {
                    var next = startPos + new Position2 (0, -1) * new Position2 (x, y);
                    var buttonObject = GameObject.Instantiate (Resources.Load ("EnlargeButton") as GameObject);
                    var spriteButton = buttonObject.GetComponent<SpriteButton> ();
                    spriteButton.SetNextPos (next);
                    buttonObject.transform.position = new Vector3 (startPos.x + x / 2, startPos.y - 1, -1);
                    buttonObject.transform.Rotate (Vector3.back, 90);
                    buttonObject.transform.SetParent (meshRoot.transform);

                    AddButtonDirection (
                        startPos.x + "" + startPos.y,
                        DirectionType.Down, spriteButton);
                }
            }
        }

        // Now that this block exists, the neighbours' buttons that point at it are hidden.
        CheckMeshNearSpriteButtonActive (startPos);
    }

    /// <summary>
    /// Returns the smallest block x index in .x and the largest in .y. Both bounds start from new
    /// Position2()'s fields, so with zero defaults the range always includes 0. For example, tags
    /// at x = -10, 0 and 20 with x = 10 give (-1, 2).
    /// </summary>
    Position2 GetMeshHorizonRange () {
        var range = new Position2 ();
        for (int i = 0; i < meshTags.Count; i++) {
            if (meshTags[i].x < range.x) {
                range.x = meshTags[i].x;
            }
            if (meshTags[i].x > range.y) {
                range.y = meshTags[i].x;
            }
        }

        // Origins are multiples of x, so the integer division gives exact block indices.
        range.x = range.x / x;
        range.y = range.y / x;
        return range;
    }

    /// <summary>
    /// Vertical counterpart of GetMeshHorizonRange, built from the tags' y values divided by y.
    /// </summary>
    Position2 GetMeshVerticalRange () {
        var range = new Position2 ();
        for (int i = 0; i < meshTags.Count; i++) {
            if (meshTags[i].y < range.x) {
                range.x = meshTags[i].y;
            }
            if (meshTags[i].y > range.y) {
                range.y = meshTags[i].y;
            }
        }

        range.x = range.x / y;
        range.y = range.y / y;
        return range;
    }

    public void SetMeshItemKey (SceneItemBase sItem, bool isClear = false) {
        // Writes the "x-y" anchor key, or "" when isClear is true, into the anchor cell and every
        // child cell. Cells outside all blocks are skipped.
        string key = isClear ? "" : (sItem.mScenePos.x + "-" + sItem.mScenePos.y);
        MeshItem item1 = FindMeshItem (sItem.mScenePos);
        if (item1 != null) {
            item1.sceneItemKey = key;
        }
        for (int i = 0; i < sItem.mChildBlockPos.Length; i++) {
            var pos = sItem.mChildBlockPos[i] + sItem.mScenePos;
            MeshItem item = FindMeshItem (pos);
            if (item != null) {
                item.sceneItemKey = key;
            }
        }
    }

    /// <summary>
    /// Covers the same cells as SetMeshItemKey, skipping any that do not exist.
    /// </summary>
    public void SetMeshItemSelectStatus (SceneItemBase sItem, SelectStatus status) {
        MeshItem item = FindMeshItem (sItem.mScenePos);
        if (item != null) {
            item.SelectStatus = status;
        }

        for (int i = 0; i < sItem.mChildBlockPos.Length; i++) {
            var pos = sItem.mChildBlockPos[i] + sItem.mScenePos;
            MeshItem item1 = FindMeshItem (pos);
            if (item1 != null) {
                item1.SelectStatus = status;
            }
        }
    }

    /// <summary>
    /// Finds the block origin with FindMeshKey, then indexes within the block. The result is null
    /// when that block does not exist. Example with x = y = 10: pos (13, -4) lies in block (10,
    /// -10) at [3][6].
    /// </summary>
    public MeshItem FindMeshItem (Vector2 pos) {
        Position2 meshTag = FindMeshKey (pos);
        MeshItem returnItem = null;
        if (currentMeshs.ContainsKey (meshTag.x + "" + meshTag.y)) {
            returnItem =
                currentMeshs[meshTag.x + "" + meshTag.y][((int) pos.x) - meshTag.x
                        ][((int) pos.y) - meshTag.y];
        }
        return returnItem;
    }

    /// <summary>
    /// Rounds each coordinate down to a multiple of the block size. Integer division truncates
    /// toward zero, so negative values are first shifted by -(x - 1). With x = 10: -3 gives -12 /
    /// 10 = -1, so -10; -10 gives -19 / 10 = -1, so -10; 7 gives 0.
    /// </summary>
    public Position2 FindMeshKey (Vector2 pos) {
        Position2 key = new Position2 ();
        if (pos.x >= 0) {
            key.x = ((int) pos.x / x);
            key.x = key.x * x;
        } else {
            key.x = ((int) ((pos.x - x) + 1)) / x;
            key.x = key.x * x;
        }
        if (pos.y >= 0) {
            key.y = (((int) pos.y) / y);
            key.y = key.y * y;
        } else {
            key.y = (((int) ((pos.y - y) + 1)) / y);
            key.y = key.y * y;
        }
        return key;
    }

    public int GetItemCount (string id) {
        int count = 0;
        // Counts only placed items; FindAll never returns null, so the count is 0 when none match.
        var list = currentSceneInfo.Values.ToList().FindAll((v1) =>{return v1.ID == id;});
        
        if (list != null) {
            count = list.Count;
        }
        return count;
    }

    public List<SceneItemBase> FindAsSameItem2ID (string id) {
        // Returns a new list of the placed items with this id, in the map's enumeration order.
        return currentSceneInfo.Values.ToList ().FindAll (
            (v1) => {
                return v1.ID == id;
            });
    }

    //重置是否需要保存的状态
    public void ChangeNeedSaveStatus (bool isNeedSave) {
        // Also clears isPassLevel, so a pass mark lasts only until the next change of the save
        // status, such as the one after a local save.
        isNeedTOSave = isNeedSave;
        isPassLevel = false;
    }

    //标记此关已结束
    public void CurrentEditLevelPass () {
        // Read by the next local SaveMap, which passes it to ChartManager.SaveScene.
        isPassLevel = true;
    }
}
