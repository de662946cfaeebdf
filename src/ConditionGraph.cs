/*
 * A condition block that routes each dropped block to the true or the false branch by comparing
 * its height with elsePart.
 */
using UnityEngine;

/// <summary>
/// 判断块：放在块上的块进真分支，放在下部“否则”上的块进假分支
/// </summary>
public class ConditionGraph : BranchGraphBlock
{
    public Transform elsePart;

    /// <summary>
    /// 新块：节点先有真假两个分支，设定前就能放块进去
    /// </summary>
    public override void OnCreate()
    {
        base.OnCreate();
        ((ConditionNode)eventUnitNode).ConfigSwitchCondition(0, false);
    }

    public override void InsertRealBlock(int index, GraphBlock graphBlock)
    {
        // Blocks higher than elsePart are inserted just before it as true-branch children; all
        // others join the else node and are appended last.
        if (graphBlock.transform.position.y > elsePart.position.y)
        {
            base.InsertRealBlock(elsePart.GetSiblingIndex(), graphBlock);
            return;
        }
        ((ConditionNode)eventUnitNode).AddElseNode(graphBlock.eventUnitNode);
        PutBlock(transform.childCount, graphBlock);
    }
}
