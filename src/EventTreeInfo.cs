/*
 * A flat, serializable form of a node tree: one NodeData per node plus parent-to-child
 * NodeRelation pairs. EventUnitNodeManager fills it when saving and reads it when rebuilding.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 序列化节点
/// </summary>
public class EventTreeInfo
{
    //节点列表
    public List<NodeRelation> nodeRelations = new List<NodeRelation>();
    //节点数据
    public List<NodeData> nodeDatas =new List<NodeData>();

    public void AddNodeRelation(NodeRelation nodeRelation)
    {
        this.nodeRelations.Add(nodeRelation);
    }

    public void AddNodeData(NodeData nodeData){
        this.nodeDatas.Add(nodeData);
    }

    public void Clear(){
        this.nodeDatas.Clear();
        this.nodeRelations.Clear();
    }

    /// <summary>
    /// Returns the first relation with this parent and removes it from the list, so a second call
    /// with the same ID yields the next child; when none matches, Find gives null.
    /// </summary>
    public NodeRelation FindRelationNode(int parentID)
    {

        var nodeRelation =nodeRelations.Find((v)=>{
            return v.parentID == parentID;
        });

        nodeRelations.Remove(nodeRelation);

        return nodeRelation;
    }

    /// <summary>
    /// Returns the first node data with this ID, or null if none matches.
    /// </summary>
    public NodeData FindNodeData(int nodeID){
        return nodeDatas.Find( (data)=>
        {
            return data.nodeID== nodeID;
        });
    }
}
