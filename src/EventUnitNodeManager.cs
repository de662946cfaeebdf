/*
 * Owns the event node tree and converts it to and from EventTreeInfo. GetEventTreeInfo walks the
 * tree depth-first from nodeRoot, writing each node's data and one parent-child relation per edge.
 * LoadEventTreeInfo clears the ID cache and replays those relations to rebuild the nodes through
 * NodeFactory. Editing calls insert either under the root or under a branch found by ID, and
 * ExecuteTree runs the tree from the root.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventUnitNodeManager
{
    EventNodeRoot nodeRoot = new EventNodeRoot();
    EventTreeInfo eventTreeInfo = new EventTreeInfo();    
    /// <summary>
    /// Holds the IDs already rebuilt during the current load; only HasTreeNode fills it.
    /// </summary>
    List<int> nodeCache = new List<int>();

    /// <summary>
    /// Relies on relations being ordered parent before child, as GenerateEventTree writes them.
    /// Example: for relations (1,2), (2,4), (1,3) with 1 as the root, the first pair creates 1,
    /// sees it is Root and makes it nodeRoot, then creates 2 and attaches it. The second pair finds
    /// 2 with FindNode and attaches a new 4. The third finds 1 as the root and attaches a new 3.
    /// </summary>
    private void RecoverEventTree(){
        var nodeRelations = this.eventTreeInfo.nodeRelations;
        for( int i = 0 ; i < nodeRelations.Count ; i ++ ){
            IEventUnitNode parentTreeNode  = null ;
            // HasTreeNode also records the ID, so the first test of an ID returns false and every
            // later test returns true.
            if(!HasTreeNode(nodeRelations[i].parentID)){
                var parentNodeData = this.eventTreeInfo.FindNodeData(nodeRelations[i].parentID);
                parentTreeNode = RecoverEventNode(parentNodeData);
                if(parentTreeNode.nodeType == EventUnitType.Root){
                    nodeRoot = (EventNodeRoot)parentTreeNode;
                }
            }else{
                parentTreeNode = FindNode(nodeRelations[i].parentID);
            }
            // The parent must be a branch node, because it is cast to AEventBranchNodeBase when
            // the child is attached.
            IEventUnitNode childrenTreeNode = null;
            if(!HasTreeNode(nodeRelations[i].childrenID)){
                childrenTreeNode = RecoverEventNode( this.eventTreeInfo.FindNodeData(nodeRelations[i].childrenID));
            }else{
                childrenTreeNode = FindNode(nodeRelations[i].childrenID);
            }
            ((AEventBranchNodeBase)parentTreeNode).AddChildNode( childrenTreeNode );
        }
    }

    /// <summary>
    /// nodeData.nodeType holds the name of an enum member; Enum.Parse throws if it names no
    /// EventUnitType.
    /// </summary>
    private IEventUnitNode RecoverEventNode( NodeData nodeData ){
        IEventUnitNode eventNode = NodeFactory.CreateUnitNode((EventUnitType)Enum.Parse(typeof(EventUnitType), nodeData.nodeType));
        eventNode.RecoverData( nodeData);
        return eventNode;
    }
    /// <summary>
    /// The cache is cleared before rebuilding so that IDs from an earlier load are not treated as
    /// already existing.
    /// </summary>
    public void LoadEventTreeInfo(EventTreeInfo eventTreeInfo ){
        this.eventTreeInfo = eventTreeInfo;
        nodeCache.Clear();
        RecoverEventTree();
    }
    /// <summary>
    /// The node is returned even when parentID is not a branch and the node was not attached; T
    /// must match the created node's type or the cast throws.
    /// </summary>
    public T InsertNewNode<T>(int parentID,EventUnitType eventUnitType){
        var unitNode =  NodeFactory.CreateUnitNode(eventUnitType);
        InsertNode(parentID,unitNode);
        return (T)(object)unitNode;
    }
    /// <summary>
    /// 增加节点
    /// </summary>
    public void InsertNode(IEventUnitNode eventUnitNode){
        Debug.Log("---->"+eventUnitNode.nodeData.nodeID);
        this.nodeRoot.AddChildNode(eventUnitNode);
    }
    /// <summary>
    /// index is a position among the root's direct children.
    /// </summary>
    public void InsertNode(IEventUnitNode eventUnitNode , int index){
        this.nodeRoot.InsertChildIndex( index ,eventUnitNode );
        Debug.Log("插入节点"+this.nodeRoot.GetEventUnitNodes().Count+"--- "+eventUnitNode.nodeData.nodeID);
    }

    /// <summary>
    /// Does nothing when the parent is not found or is not a branch.
    /// </summary>
    public void InsertNode(int parentID ,IEventUnitNode eventUnitNode){
        var parent = FindNode(parentID);
        if( parent is AEventBranchNodeBase ){
            (parent as AEventBranchNodeBase).AddChildNode(eventUnitNode);
        }
    }

    public void InsertNode(int parentID ,IEventUnitNode eventUnitNode , int index){
        var parent = FindNode(parentID);
        if( parent is AEventBranchNodeBase ){
            (parent as AEventBranchNodeBase).InsertChildIndex(index,eventUnitNode);
        }
    }

    public void RemoveNode(int nodeID){
        // The node must exist and its parent must be a branch, or the removal below throws.
        var node = FindNode(nodeID);
        Debug.Log("---->"+nodeID);

        (node.parentNode as AEventBranchNodeBase).RemoveChildNode(node);
    }

    //查找转换节点
    public IEventUnitNode FindNode(int nodeID){
        IEventUnitNode node = null;
        if(nodeID == nodeRoot.nodeData.nodeID){
            node = nodeRoot;
        }else{
            node = nodeRoot.FindChildNode(nodeID);
        }
        return node;
    }

    /// <summary>
    /// Unlike FindNode, this skips the root-ID check and goes straight to nodeRoot.FindChildNode.
    /// </summary>
    public T FindNode<T>(int nodeID){
        return (T)(object)nodeRoot.FindChildNode(nodeID);
    }

    /// <summary>
    /// A pre-order walk: a node's data is added before its children, and each child's relation is
    /// added just before that child's subtree. Example: root 1 with children 2 and 3, and 4 under
    /// 2, gives data 1, 2, 4, 3 and relations (1,2), (2,4), (1,3).
    /// </summary>
    public void GenerateEventTree(IEventUnitNode eventUnitNode){        
        eventTreeInfo.AddNodeData(eventUnitNode.ToNodeData());            
        if(eventUnitNode is AEventBranchNodeBase ){            
            AEventBranchNodeBase node = eventUnitNode as AEventBranchNodeBase;
            var childrens = node.GetEventUnitNodes();
            for(int i = 0 ; i < childrens.Count ; i ++ ){            
                eventTreeInfo.AddNodeRelation(new NodeRelation(node.nodeData.nodeID,childrens[i].nodeData.nodeID));
                GenerateEventTree(childrens[i]);
            }
        }
        
    }
    public EventTreeInfo GetEventTreeInfo(){        
        // A fresh EventTreeInfo on each call keeps repeated saves from appending to the previous
        // result; the returned object also becomes the current one.
        eventTreeInfo = new EventTreeInfo();
        GenerateEventTree(nodeRoot);
        return eventTreeInfo;
    }

    public bool HasTreeNode(int nodeID){
        if(nodeCache.Contains(nodeID)){
            return true;
        }
        Debug.Log("添加节点ID 缓存=》"+nodeID);
        nodeCache.Add(nodeID);
        return false;
    }

    //节点树状结构执行语句

    public void ExecuteTree(){
        nodeRoot.Execute();
    }
}
