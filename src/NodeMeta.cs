/// <summary>
/// One string key/value pair stored in the meta list of a NodeData.
/// </summary>
public class NodeMeta
{
    public string key;

    public string value;

	public NodeMeta ()
	{
		
	}

	public NodeMeta(string key,string value)
    {
        this.key = key;
        this.value = value;
    }
}
