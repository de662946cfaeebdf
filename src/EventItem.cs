/*
 * Groups an event's switch and variable conditions with its trigger type, and runs its node tree
 * through nodeManager on Execute.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventItem
{
    public List<int> switchCondition = new List<int>();
    public List<NodeMeta> variableCondition = new List<NodeMeta>();
    public EventTriggerConditionType eventTriggerCondition;
    EventUnitNodeManager nodeManager;
    public void Execute()
    {
        this.nodeManager.ExecuteTree();
    }
    

    public void SetTriggerCondition(EventTriggerConditionType triggerConditionType){
        this.eventTriggerCondition = triggerConditionType;
    }

    public void SetAdventCondition(NodeMeta nodeMeta){
        // Clears the list first, so the item keeps exactly one variable condition: the one passed
        // in.
        this.variableCondition.Clear();
        this.variableCondition.Add(nodeMeta);
    }

    public void SetSceneEventData(SceneEventData eventData)
    {
    }
}
