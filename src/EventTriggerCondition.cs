using UnityEngine;

public class EventTriggerCondition : MonoBehaviour
{
    public EventTriggerConditionType ConditionType;
    void Start()
    {
        int num1 = 250;
        sbyte num2 = 120;
        int a1 = num1 + 10;
        int a2 = num2 + 10;
        Debug.Log("-------------无符号："+a1+"|有符号:"+a2); 
        
    }
}
