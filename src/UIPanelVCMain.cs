/*
 * Main editor panel, reachable through the static Instacne set in Awake. It owns the
 * EventUnitNodeManager that graph blocks insert into and fills the block list with nine block
 * prefabs on creation. It holds the shared preview block reference that graph blocks set and
 * clear, and runs the whole tree when the debug button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

//视觉小说主编辑面板
public class UIPanelVCMain : UIPanelExtension
{
    public static UIPanelVCMain Instacne;
    private EventUnitNodeManager nodeManager = new EventUnitNodeManager();

    public Button buttonDebug;

    /// <summary>
    /// RootGraphBlock sets this, and OptionGraph reads it to remove the current preview before
    /// making another.
    /// </summary>
    public GraphBlock previewGraphBlock;
    public UIToggleRoot toggleRootLeftside ;
    
    public RectTransform prepareContent;
    public RectTransform centerContent;

    public UIListView listView;
    public UIDeleteArea deteleArea;

    public EventUnitNodeManager NodeManager { get => nodeManager;}

    public void Awake() 
    {
        Instacne = this;
    }

    void Start()
    {
        buttonDebug.onClick.AddListener( ()=>{
            nodeManager.ExecuteTree();
        });
        
    }

    /// <summary>
    /// Rebuilds the node tree from saved data, replacing the manager's current tree info.
    /// </summary>
    public void RecoverNodeManager(EventTreeInfo eventTree){
        nodeManager.LoadEventTreeInfo(eventTree);
    }

    public override void OnPanelCreate()
    {
        // After the base runs, each block prefab is created from its resource path and added as
        // one list entry, in the order listed.
        base.OnPanelCreate();
        //填充
        listView.AddItem( GraphBlockController.Instance.CreateGraphBlock("Block/VariableBlock").gameObject );
        listView.AddItem( GraphBlockController.Instance.CreateGraphBlock("Block/VariableInputBlock").gameObject );
        listView.AddItem( GraphBlockController.Instance.CreateGraphBlock("Block/SelectorBlock").gameObject );
        listView.AddItem( GraphBlockController.Instance.CreateGraphBlock("Block/SwitchBlock").gameObject );
        listView.AddItem( GraphBlockController.Instance.CreateGraphBlock("Block/CycleBlock").gameObject );
        listView.AddItem( GraphBlockController.Instance.CreateGraphBlock("Block/ShowContextBlock").gameObject );
        listView.AddItem( GraphBlockController.Instance.CreateGraphBlock("Block/WaitBlock").gameObject );
        listView.AddItem( GraphBlockController.Instance.CreateGraphBlock("Block/BreaKCycleBlock").gameObject );
        listView.AddItem( GraphBlockController.Instance.CreateGraphBlock("Block/ConditionBlock").gameObject );
    }

    public override void OnPanelDisplay() 
    {
        base.OnPanelDisplay();
    }

    public override void OnPanelShut()
    {
        base.OnPanelShut();
    }
}
