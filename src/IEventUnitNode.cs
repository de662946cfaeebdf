/// <summary>
/// 事件树的节点：在工作线程上执行，需要玩家时向父节点发消息等待
/// </summary>
public interface IEventUnitNode
{
    /// <summary>
    /// SendMessageToParent delivers its WhatObj to this node.
    /// </summary>
    IEventUnitNode parentNode { get; set; }

    EventUnitType nodeType { get; set; }

    NodeData nodeData { get; set; }

    void Enter();

    bool Execute();

    void ExeCuteEnd();

    void InitNode();

    /// <summary>
    /// RecoverData and ToNodeData restore and save the node's state as NodeData.
    /// </summary>
    void RecoverData(NodeData nodeData);

    void SendMessageToParent(WhatObj whatObj);

    NodeData ToNodeData();

    void ConfigNode(NodeData nodeData);
}
