/*
 * Serializable record of one node: its ID, its type name and a list of string key/value metas. The
 * put methods update the value of an existing key and append otherwise, so keys stay unique.
 * GetMetaData returns the value, or an empty string for a missing key, which the nodes'
 * RecoverData methods treat as a default.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class NodeData
{
    public int nodeID;

    public string nodeType;

    public List<NodeMeta> nodeMetas = new List<NodeMeta>();

    public NodeData()
    {
            
    }

    public void SetNodeMetas(List<NodeMeta> nodeMetas)
    {
        // Replaces the list reference itself, so later puts modify the list that was passed in.
        this.nodeMetas = nodeMetas;
    }

	public void PutMeta(string key, string value)
	{
        NodeMeta nodeMeta = nodeMetas.Find((n) =>
        {
            return n.key == key;
        });
        if (nodeMeta == null)
        {
            nodeMetas.Add(new NodeMeta(key, value));
        }
        else
        {
            nodeMeta.value = value;
        }
	}

    public void PutAll(NodeData nodeData)
    {
        for (int i = 0; i < nodeData.nodeMetas.Count; i++)
        {
            NodeMeta currentNodeMeta = nodeMetas.Find((v) => { return  v.key == nodeData.nodeMetas[i].key; });
            if (currentNodeMeta != null)
            {
                currentNodeMeta.value = nodeData.nodeMetas[i].value;
            }
            else
            {
                // The incoming NodeMeta object itself is added, so both NodeData instances then
                // share it.
                nodeMetas.Add (nodeData.nodeMetas [i]);
            }
        }
    }

    public void PutMeta(NodeMeta nodeMeta)
    {
        NodeMeta currentNodeMeta = nodeMetas.Find((n) =>
        {
            return n.key == nodeMeta.key;
        });
        if (currentNodeMeta == null)
        {
            nodeMetas.Add(nodeMeta);
        }
        else
        {
            currentNodeMeta.value = nodeMeta.value;
        }
    }

    public string GetMetaData(string key)
    {
        string result = "";
        NodeMeta nodeMeta = nodeMetas.Find((v) =>
        {
            return v.key == key;
        });
        if (nodeMeta != null)
        {
            result = nodeMeta.value;
        }
        return result;
    }
}
