/*
 * Holds switch and variable conditions as two lists; neither list is created here, so both start
 * null.
 */
using System.Collections.Generic;

public class EventAdventCondition
{
    public List<string> switchCondition;
    public List<NodeMeta> variableCondition;
}
