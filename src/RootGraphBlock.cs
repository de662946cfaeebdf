/*
 * Graph block for the tree's root. It creates its Root node on start and places inserted and
 * preview blocks as siblings after itself under its own parent transform. It keeps the node
 * manager and the shared preview reference on UIPanelVCMain in step with those moves.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RootGraphBlock : BranchGraphBlock
{
    protected override void Start()
    {
        base.Start();
        OnCreate();
    }

    public override void OnCreate()
    {
        base.OnCreate();
        UnitType = EventUnitType.Root;
        InitNodeInfo(NodeFactory.CreateUnitNode(UnitType));
    }

    public override void InsertTempBlock(int index, GraphBlock graphBlock)
    {
        graphBlock.parent = this;
        graphBlock.transform.SetParent(transform.parent);
        // Index 0 and below become 1, so an inserted block never lands in the first sibling slot.
        graphBlock.transform.SetSiblingIndex(index <= 0 ? 1: index);
        graphBlock.transform.localPosition = Vector3.zero;
        graphBlock.transform.localScale = Vector2.one;
        graphBlock.transform.localPosition = new Vector3(graphBlock.transform.localPosition.x, graphBlock.transform.localPosition.y, 0);
        StartCoroutine( HTimer.FrameNext( ()=>{UIPanelVCMain.Instacne.centerContent.GetComponent<VerticalLayoutGroup>().spacing = -14.25f + UnityEngine.Random.Range(0.001f, 0.01f);}));
        if(graphBlock.GraphBlockStatus == GraphBlockStatus.Preview){
            previewGraphBlock = graphBlock;
        }
        Debug.Log(graphBlock.eventUnitNode);
        // This is published even when the inserted block is not a preview, so the panel sees
        // whatever preview this root currently holds.
        UIPanelVCMain.Instacne.previewGraphBlock = this.previewGraphBlock;
    }

    public override void RemovePreview()
    {
        if(previewGraphBlock != null){
            branchNodeBase.RemoveChildNode(previewGraphBlock.eventUnitNode);
            previewGraphBlock.transform.SetParent(null);
            GameObject.Destroy(previewGraphBlock.gameObject);
            StartCoroutine( HTimer.FrameNext( ()=>{UIPanelVCMain.Instacne.centerContent.GetComponent<VerticalLayoutGroup>().spacing = -14.25f + UnityEngine.Random.Range(0.001f, 0.01f);}));
        }
    }
    public override void InsertRealBlock(int index, GraphBlock graphBlock)
    {
        // The node list gets index - 1 while the transform gets index, so sibling slot 1 maps to
        // the first child node.
        UIPanelVCMain.Instacne.NodeManager.InsertNode(graphBlock.eventUnitNode,index - 1);
        graphBlock.transform.SetParent(transform.parent);
        graphBlock.transform.SetSiblingIndex(index);
        graphBlock.graphBlockStatus = GraphBlockStatus.Fixed;
        graphBlock.parent = this;
    }
}
