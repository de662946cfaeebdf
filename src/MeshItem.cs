/*
 * Represents one grid cell. Unity mouse messages on its collider are forwarded through four
 * events, with enter, down and up suppressed when more than one touch is active or InputController
 * reports clicks. Status and SelectStatus store occupancy and selection and recolor the sprite,
 * and EditMode switches between the scene-edit palette and one event-edit color.
 * SceneEditController reads index and sceneItemKey to map cells to grid positions and placed
 * items.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public enum SelectStatus
{
    //选中
    Select = 1,

    //取消选中
    Cancel = 0
}

public class MeshItem : MonoBehaviour
{
    public delegate void OnMouseDownItem(MeshItem item);

    public delegate void OnMouseEnterItem(MeshItem item);

    public delegate void OnMouseExitItem(MeshItem item);

    public delegate void OnMouseUpItem(MeshItem item);

    public Color inColor;
    public Color outColor;
    public Color defaultColor;
    public Color eventModeColor;
    public Vector2 index;

    /// <summary>
    /// Cached in Awake so the setters can recolor before Start; Start then sets defaultColor,
    /// replacing any earlier color.
    /// </summary>
    private SpriteRenderer mSpriteRenderer;

    /// <summary>
    ///     被占用的状态
    /// </summary>
    public MeshItemStatus status;

    /// <summary>
    ///     状态
    /// </summary>
    public MeshItemStatus Status
    {
        get => status;
        set
        {
            // Color changes only while the cell is selected: Free shows inColor and Occupy shows
            // outColor. The value is stored in every case.
            switch (value)
            {
                case MeshItemStatus.Free:
                    if (selectStatus == SelectStatus.Select)
                    {
                        mSpriteRenderer.color = inColor;
                    }

                    break;
                case MeshItemStatus.Occupy:
                    if (selectStatus == SelectStatus.Select)
                    {
                        mSpriteRenderer.color = outColor;
                    }

                    break;
            }

            status = value;
        }
    }

    /// <summary>
    ///     选中状态
    /// </summary>
    public SelectStatus selectStatus = SelectStatus.Cancel;

    public SelectStatus SelectStatus
    {
        get => selectStatus;
        set
        {
            // In SceneEdit, Select shows inColor and Cancel shows defaultColor; in EventEdit only
            // the value changes.
            switch (value)
            {
                case SelectStatus.Select:
                    if (editMode == EditMode.SceneEdit)
                    {
                        mSpriteRenderer.color = inColor;
                    }

                    break;
                case SelectStatus.Cancel:
                    if (editMode == EditMode.SceneEdit)
                    {
                        mSpriteRenderer.color = defaultColor;
                    }

                    break;
            }

            selectStatus = value;
        }
    }

    public string sceneItemKey;


    // Start is called before the first frame update

    private void Awake()
    {
        mSpriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Start()
    {
        mSpriteRenderer.color = defaultColor;
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private bool CheckGuiRaycastObjects()
    {
        // Returns false only when a press begins this frame over a UI element, checking the first
        // touch if there is one and the mouse otherwise; every other frame returns true.
        if (Input.GetMouseButtonDown(0) || Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
        {
            var overUi = Input.touchCount > 0
                ? EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)
                : EventSystem.current.IsPointerOverGameObject();
            if (overUi)
            {
                return false;
            }

            return true;
        }

        return true;
    }

    public event OnMouseEnterItem onMouseEnterItem; //鼠标进入

    public event OnMouseExitItem onMouseExitItem; //鼠标退出

    public event OnMouseDownItem onMouseDownItem; //鼠标按下

    public event OnMouseUpItem onMouseUpItem; //鼠标松开

    private void OnMouseEnter()
    {
        if (onMouseEnterItem != null && Input.touchCount <= 1 &&InputController.Instance.clickCount==0)
        {
            onMouseEnterItem(this);
        }
    }

    private void OnMouseExit()
    {
        // Exit skips the touch and click filters, so it reaches listeners whenever one is
        // attached.
        if (onMouseExitItem != null)
        {
            onMouseExitItem(this);
        }
    }

    private void OnMouseDown()
    {
        // CheckParry runs on every press, before the filter decides whether listeners hear it.
        InputController.Instance.CheckParry();
        if (onMouseDownItem != null&& Input.touchCount <= 1  && InputController.Instance.clickCount == 0)
        {
            onMouseDownItem(this);
        }
    }

    private void OnMouseUp()
    {
        if (onMouseUpItem != null&& Input.touchCount <= 1&& InputController.Instance.clickCount == 0)
        {
            onMouseUpItem(this);
        }
    }

    public void InitColor()
    {
        // Like SetDisabledColor, this resets only a selected cell in SceneEdit to defaultColor;
        // unselected cells keep their color.
        if (selectStatus == SelectStatus.Select)
        {
            if (editMode == EditMode.SceneEdit)
            {
                mSpriteRenderer.color = defaultColor;
            }
        }
    }

    public void SetSelectColor()
    {
        if (selectStatus == SelectStatus.Select)
        {
            if (editMode == EditMode.SceneEdit)
            {
                mSpriteRenderer.color = inColor;
            }
        }
    }

    public void SetDisabledColor()
    {
        if (selectStatus == SelectStatus.Select)
        {
            if (editMode == EditMode.SceneEdit)
            {
                mSpriteRenderer.color = defaultColor;
            }
        }
    }

    /// <summary>
    ///     编辑状态
    /// </summary>
    public EditMode editMode = EditMode.SceneEdit;

    /// <summary>
    ///     编辑状态
    /// </summary>
    public EditMode EditMode
    {
        get => editMode;
        set
        {
            // editMode is stored first so the self-assignments below rerun both setters under
            // SceneEdit. SelectStatus sets inColor or defaultColor, then Status overrides a
            // selected cell with inColor or outColor.
            editMode = value;
            switch (value)
            {
                case EditMode.SceneEdit:
                    SelectStatus = SelectStatus;
                    Status = Status;
                    break;
                case EditMode.EventEdit:
                    mSpriteRenderer.color = eventModeColor;
                    break;
            }
        }
    }
}
