/*
 * Graph block for an option node with two branches: a block dropped above the center marker goes
 * into branch 0, and one dropped below it goes into branch 1. While a block is dragged over it,
 * this block places a semi-transparent preview copy either inside itself or beside itself in its
 * parent branch. Each frame it keeps its top and bottom colliders pinned near its edges.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionGraph : BranchGraphBlock
{
    public Transform center;
    public BoxCollider2D topCollider;
    public BoxCollider2D centerCollider;
    public BoxCollider2D bottomCollider;
    
    public Transform topReplace;
    public Transform bottomReplace;

    /// <summary>
    /// 新块：节点先有两个选项的分支，标签由设定面板输入
    /// </summary>
    public override void OnCreate()
    {
        base.OnCreate();
        ((OptionNode)eventUnitNode).ConfigNode("", "");
    }

    public override void InsertRealBlock(int index, GraphBlock graphBlock)
    {
        graphBlock.transform.SetParent(this.transform);
        // Example: with center at y 100, a block at y 120 joins branch 0, and a block at y 80 or
        // exactly 100 joins branch 1.
        if (graphBlock.transform.position.y > center.position.y )
        {
            ((OptionNode)(eventUnitNode)).AddChildNode(0,graphBlock.eventUnitNode);
        }
        else{
            ((OptionNode)(eventUnitNode)).AddChildNode(1,graphBlock.eventUnitNode);
        }
        // The transform is placed one position after index among this block's children.
        graphBlock.transform.SetSiblingIndex(index+1);
        graphBlock.graphBlockStatus = GraphBlockStatus.Fixed;
        graphBlock.parent = this;
    }

    public override void InsertTempBlock(int index, GraphBlock graphBlock)
    {
        base.InsertTempBlock(index, graphBlock);
    }

    public override void OnGraphBlockEnter( GraphBlock graphBlock ){
        //面板里的选项块（没有父块）不放预览
        if( GraphBlockStatus != GraphBlockStatus.Fixed || graphBlock.GraphBlockStatus != GraphBlockStatus.Drag || parent == null ){return;}
        // Only one preview exists at a time, so a preview shown elsewhere is first removed through
        // its own parent.
        if(UIPanelVCMain.Instacne.previewGraphBlock!=null){
            UIPanelVCMain.Instacne.previewGraphBlock.parent.RemovePreview();
        }
        //判断是选项，直接将预览悬挂再选项节点下

        BranchGraphBlock branchGraphBlock = parent;
        // For an option block, a preview placed outside itself goes into this block rather than
        // its parent.
        if(UnitType == EventUnitType.Option){
            branchGraphBlock = this;
        }

        branchGraphBlock.RemovePreview();
        RemovePreview();
        var copyBlock = GraphBlockUtils.CopyBlock(graphBlock);
        copyBlock.GraphBlockStatus = GraphBlockStatus.Preview;
        copyBlock.SetAlphColor();                
        graphBlock.selfCopy = copyBlock;
        //预览会破坏下标位置所以求取比实际下表相差一行的位置
        int targetIndex = (transform.GetSiblingIndex()+2>transform.parent.childCount)?(graphBlock.transform.position.y > transform.position.y? transform.GetSiblingIndex() : transform.GetSiblingIndex() +1) :transform.GetSiblingIndex();
        Debug.Log("预览下标 " + (transform.GetSiblingIndex()+2) + " - " + transform.parent.childCount );
        // Within 6 units vertically, the preview goes inside this block: at index 0 when above the
        // center, or right after the center marker otherwise.
        if(Mathf.Abs(graphBlock.transform.position.y - transform.position.y) < 6){
            //插入到上方和中间
            if(graphBlock.transform.position.y > center.position.y){
                InsertTempBlock(0, copyBlock);
            }
            else{
                InsertTempBlock(center.GetSiblingIndex()+1, copyBlock);
            }
        }else{
            branchGraphBlock.InsertTempBlock(targetIndex ,copyBlock);
        }
        // Prepare is not Drag, so the guard at the top ignores this block on later enters until
        // its status returns to Drag.
        graphBlock.GraphBlockStatus = GraphBlockStatus.Prepare;
    }

    void Update(){
        // Example: a height of 200 and a collider height of 40 give a top offset of (200 - 40) / 2
        // - 20 = 60 and a bottom offset of -60, so each collider sits 20 units inside its edge.
        topCollider.offset = new Vector2(topCollider.offset.x, ( GetComponent<RectTransform>().sizeDelta.y - topCollider.size.y)/2 - 20);
        bottomCollider.offset = new Vector2(bottomCollider.offset.x, -( GetComponent<RectTransform>().sizeDelta.y - bottomCollider.size.y)/2 + 20);

    }
}
