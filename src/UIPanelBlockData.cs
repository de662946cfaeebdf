/*
 * Builds one input field per meta key of the GraphBlock given on display, cloned from the hidden
 * template, named after the key and prefilled from the node's meta data. On submit, the field
 * names and texts fill a fresh NodeData that goes to PutData, then the panel shuts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 块的设定面板：块的每个数据项一个输入框（以数据项命名），确定时交给块的PutData
/// </summary>
public class UIPanelBlockData : UIPanelExtension
{
    private GraphBlock graphBlock;

    private List<InputField> inputFields = new List<InputField>();

    public Button buttonSubmit;

    //输入框的模板（隐藏）
    public InputField inputField;

    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        buttonSubmit.onClick.AddListener(() =>
        {
            NodeData nodeData = new NodeData();
            foreach (InputField input in inputFields)
            {
                nodeData.PutMeta(input.name, input.text);
            }
            graphBlock.PutData(nodeData);
            BasePanel.Shut();
        });
    }

    public override void OnPanelDisplay(object data)
    {
        base.OnPanelDisplay(data);
        graphBlock = (GraphBlock)data;
        // Clones from the last display are removed first, so fields never pile up; the template is
        // not in this list.
        inputFields.ForEach(v => Destroy(v.gameObject));
        inputFields.Clear();
        foreach (string key in graphBlock.metaKeys)
        {
            InputField input = Instantiate(inputField, inputField.transform.parent);
            input.name = key;
            input.text = graphBlock.eventUnitNode.nodeData.GetMetaData(key);
            input.gameObject.SetActive(true);
            inputFields.Add(input);
        }
    }
}
