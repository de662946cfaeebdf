/*
 * Keeps a branch block's children and its node's children in step: InsertTempBlock puts a preview
 * copy among the children and publishes it as the editor's shared preview, RemovePreview takes it
 * out, and InsertRealBlock places a dropped block at a child index with its node after the
 * previous block's node.
 */
using UnityEngine;

/// <summary>
/// 有子块的编辑器块（循环、判断、选项、根）：预览和放下的块成为它的子物体，节点成为它节点的子节点
/// </summary>
public class BranchGraphBlock : GraphBlock
{
    protected GraphBlock previewGraphBlock;

    public AEventBranchNodeBase branchNodeBase;

    public override void InitNodeInfo(IEventUnitNode eventUnitNode)
    {
        base.InitNodeInfo(eventUnitNode);
        branchNodeBase = eventUnitNode as AEventBranchNodeBase;
    }

    public virtual void InsertTempBlock(int index, GraphBlock graphBlock)
    {
        graphBlock.parent = this;
        graphBlock.transform.SetParent(transform);
        graphBlock.transform.SetSiblingIndex(index);
        if (graphBlock.GraphBlockStatus == GraphBlockStatus.Preview)
        {
            previewGraphBlock = graphBlock;
        }
        UIPanelVCMain.Instacne.previewGraphBlock = previewGraphBlock;
    }

    public virtual void RemovePreview()
    {
        if (previewGraphBlock != null)
        {
            // Detached at once because Destroy only acts at the frame's end, so an index the
            // caller saved now names the preview's old slot.
            previewGraphBlock.transform.SetParent(null);
            Destroy(previewGraphBlock.gameObject);
            previewGraphBlock = null;
        }
    }

    public virtual void InsertRealBlock(int index, GraphBlock graphBlock)
    {
        //节点放在前一个块的节点后面，执行顺序与显示的一致；前一个块的节点不直接在这个节点下时加在最后
        GraphBlock previous = transform.GetChild(index - 1).GetComponent<GraphBlock>();
        // index must be 1 or more, since child index-1 is read; e.g. a drop at child 3, whose
        // child 2 holds the node at list index 4, puts the new node at 5.
        int after = previous == null ? -1 : branchNodeBase.GetEventUnitNodes().IndexOf(previous.eventUnitNode);
        branchNodeBase.InsertChildIndex(after < 0 ? -1 : after + 1, graphBlock.eventUnitNode);
        PutBlock(index, graphBlock);
    }

    /// <summary>
    /// 放下的块成为这个块的第index个子物体
    /// </summary>
    protected void PutBlock(int index, GraphBlock graphBlock)
    {
        graphBlock.transform.SetParent(transform);
        graphBlock.transform.SetSiblingIndex(index);
        graphBlock.graphBlockStatus = GraphBlockStatus.Fixed;
        graphBlock.parent = this;
    }
}
