/*
 * Runs drag and drop in the event script editor through state shared on GraphBlockController and
 * UIPanelVCMain. OnBeginDrag picks the block to drag: a fresh copy for a palette block, or a
 * script block itself with its node removed. Entering a script block places one translucent
 * preview, and OnEndDrag swaps that preview for the dragged block or destroys the block.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 事件脚本编辑器的块：从面板拖出时复制出带新节点的块，经过脚本里的块时放下预览，松开时放进预览所在的位置
/// </summary>
public class GraphBlock : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public EventUnitType UnitType;

    /// <summary>
    /// 设定面板为这个块的节点输入的数据项（文本块用自己的面板）
    /// </summary>
    public string[] metaKeys = new string[0];

    /// <summary>
    /// Fixed means placed in a script, Preview the translucent copy, and Drag and Prepare the
    /// dragged block before and after it has placed a preview.
    /// </summary>
    public GraphBlockStatus graphBlockStatus;

    public IEventUnitNode eventUnitNode;

    public BranchGraphBlock parent { get; set; }

    public GraphBlock selfCopy { get; set; }

    public GraphBlockStatus GraphBlockStatus
    {
        get { return graphBlockStatus; }
        set { graphBlockStatus = value; }
    }

    protected virtual void Start()
    {
    }

    /// <summary>
    /// 新块：创建它的节点
    /// </summary>
    public virtual void OnCreate()
    {
        InitNodeInfo(NodeFactory.CreateUnitNode(UnitType));
    }

    public virtual void InitNodeInfo(IEventUnitNode eventUnitNode)
    {
        this.eventUnitNode = eventUnitNode;
    }

    /// <summary>
    /// 设定节点的数据，子类显示它
    /// </summary>
    public virtual void PutData(NodeData nodeData)
    {
        eventUnitNode.ConfigNode(nodeData);
    }

    public void SetAlphColor()
    {
        foreach (Graphic graphic in GetComponentsInChildren<Graphic>())
        {
            Color color = graphic.color;
            color.a = 0.5f;
            graphic.color = color;
        }
    }

    /// <summary>
    /// 拖动的块经过这个块：在这个块后面（分支块里面）放下预览；面板里的块（不在脚本里，没有父块）不放
    /// </summary>
    public virtual void OnGraphBlockEnter(GraphBlock graphBlock)
    {
        // A block with no parent gets past this check only as the root.
        if (GraphBlockStatus != GraphBlockStatus.Fixed || graphBlock.GraphBlockStatus != GraphBlockStatus.Drag || (parent == null && !(this is RootGraphBlock)))
        {
            return;
        }
        if (UIPanelVCMain.Instacne.previewGraphBlock != null)
        {
            UIPanelVCMain.Instacne.previewGraphBlock.parent.RemovePreview();
        }
        BranchGraphBlock target = this as BranchGraphBlock ?? parent;
        // A plain block gets the preview as its next sibling, e.g. child 2 gives index 3; the root
        // takes it at child 1, and a nested branch after its last child.
        int index = target != this ? transform.GetSiblingIndex() + 1 : (parent == null ? 1 : transform.childCount);
        GraphBlock copyBlock = GraphBlockUtils.CopyBlock(graphBlock);
        copyBlock.GraphBlockStatus = GraphBlockStatus.Preview;
        copyBlock.SetAlphColor();
        graphBlock.selfCopy = copyBlock;
        target.InsertTempBlock(index, copyBlock);
        // Prepare makes further enters return early until OnGraphBlockExit sets Drag again.
        graphBlock.GraphBlockStatus = GraphBlockStatus.Prepare;
    }

    /// <summary>
    /// 拖动的块离开：预览留在原处，进入下一个块时再换
    /// </summary>
    public virtual void OnGraphBlockExit(GraphBlock graphBlock)
    {
        if (graphBlock.GraphBlockStatus == GraphBlockStatus.Prepare)
        {
            graphBlock.GraphBlockStatus = GraphBlockStatus.Drag;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        GraphBlock block = this;
        if (this is RootGraphBlock || GraphBlockStatus == GraphBlockStatus.Preview)
        {
            return;
        }
        // The palette block stays put. A copy of it gets a new node and is dragged instead,
        // renamed to drop the "(Clone)" suffix that Instantiate adds.
        if (parent == null)
        {
            //面板里的块：复制一个新块
            block = Instantiate(gameObject).GetComponent<GraphBlock>();
            block.name = name;
            block.OnCreate();
        }
        else
        {
            // The node leaves the script here, so a block dropped in the delete area or away from
            // any preview is already out of NodeManager when OnEndDrag destroys it.
            UIPanelVCMain.Instacne.NodeManager.RemoveNode(eventUnitNode.nodeData.nodeID);
            parent = null;
        }
        block.transform.SetParent(UIPanelVCMain.Instacne.prepareContent);
        block.transform.position = eventData.position;
        block.GraphBlockStatus = GraphBlockStatus.Drag;
        GraphBlockController.Instance.currentSelectBlock = block;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Drag events keep going to the object that got OnBeginDrag, which for a palette block is
        // the original, so the dragged copy is moved through the controller.
        if (GraphBlockController.Instance.currentSelectBlock != null)
        {
            GraphBlockController.Instance.currentSelectBlock.transform.position = eventData.position;
        }
    }

    /// <summary>
    /// 松开：放进预览的位置；在删除区或没有预览时删除
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        GraphBlock block = GraphBlockController.Instance.currentSelectBlock;
        GraphBlock preview = UIPanelVCMain.Instacne.previewGraphBlock;
        bool delete = UIPanelVCMain.Instacne.deteleArea.isTouchEnter;
        // The shared state is read and then cleared before any branch, so it is reset whatever the
        // drop does.
        GraphBlockController.Instance.currentSelectBlock = null;
        UIPanelVCMain.Instacne.previewGraphBlock = null;
        UIPanelVCMain.Instacne.deteleArea.isTouchEnter = false;
        if (block == null)
        {
            return;
        }
        if (preview != null)
        {
            BranchGraphBlock target = preview.parent;
            int index = preview.transform.GetSiblingIndex();
            // The preview's index is read before it is removed, so the dropped block takes its
            // exact slot.
            target.RemovePreview();
            if (!delete)
            {
                target.InsertRealBlock(index, block);
                return;
            }
        }
        Destroy(block.gameObject);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        GraphBlock block = GraphBlockController.Instance.currentSelectBlock;
        if (block != null && block != this)
        {
            OnGraphBlockEnter(block);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        GraphBlock block = GraphBlockController.Instance.currentSelectBlock;
        if (block != null && block != this)
        {
            OnGraphBlockExit(block);
        }
    }

    /// <summary>
    /// 点击脚本里的块：打开输入它的数据的面板
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        // Palette blocks, previews and blocks being dragged open no panel.
        if ((UnitType == EventUnitType.ShowContext || metaKeys.Length > 0) && GraphBlockStatus == GraphBlockStatus.Fixed && parent != null)
        {
            HWindowManager.Instance.GetWindow("CanvasOptionEditingWindow").GetChildPanel(UnitType == EventUnitType.ShowContext ? "UIPanelCommandContent" : "UIPanelBlockData").Display(this);
        }
    }
}
