/*
 * Edit panel that sets a block's "context" text. Display must be given the GraphBlock first; the
 * submit button then passes a new NodeData holding the input text to that block's PutData and
 * shuts the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelCommandContent:UIPanelExtension
{
    private GraphBlock graphBlock;

    public Button buttonSubmit;
    public InputField inputField;

    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        // The listener is added once, at panel creation, and reads graphBlock at click time, so it
        // acts on the block from the latest display.
        buttonSubmit.onClick.AddListener( ()=>{
            NodeData nodeData  = new NodeData();
            nodeData.PutMeta("context",this.inputField.text);
            graphBlock.PutData(nodeData);
            base.BasePanel.Shut();
        } );
    }

    public override void OnPanelDisplay(object data)
    {
        base.OnPanelDisplay(data);
        graphBlock = (GraphBlock)data;
    }
    public override void OnPanelShut()
    {
        base.OnPanelShut();
    }

}
