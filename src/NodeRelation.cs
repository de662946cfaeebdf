/// <summary>
/// Pairs a parent node ID with a child node ID, one parent-child link of the tree.
/// </summary>
public class NodeRelation
{
    public int parentID;
    public int childrenID;

    public NodeRelation()
    {
        
    }

    public NodeRelation(int parentID,int childrenID)
    {
        this.parentID = parentID;
        this.childrenID = childrenID;
    }
}
