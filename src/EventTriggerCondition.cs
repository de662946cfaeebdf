/*
 * Exposes a trigger condition type for the editor and logs two sums on start.
 */
using UnityEngine;

public class EventTriggerCondition : MonoBehaviour
{
    public EventTriggerConditionType ConditionType;
    void Start()
    {
        int unsignedValue = 250;
        sbyte signedValue = 120;
        int unsignedSum = unsignedValue + 10;
        // The sbyte is promoted to int before the addition, so 120 + 10 gives 130 with no
        // wrap-around.
        int signedSum = signedValue + 10;
        Debug.Log("-------------无符号："+unsignedSum+"|有符号:"+signedSum); 
        
    }
}
