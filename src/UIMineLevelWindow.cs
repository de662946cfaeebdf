/*
 * Runs the "my levels" window, which has three tabs and a challenge reward bar. Start initialises
 * both list views and gives OnToggleSelect to the toggle group. Every enable selects tab 0 and
 * calls InitLevelList, and OnRefresh calls it as well. InitLevelList clears both lists, has
 * ChartManager read the map list, and posts for progress. The reply sets the progress slider and
 * shows, hides or enables one reward button per reward entry. OnCreateClick clears the selected
 * edit map and loads EditScene in Edit status.
 */
using UnityEngine;
using HEngine;
using UnityEngine.UI;
using Slider = UnityEngine.UI.Slider;

public class UIMineLevelWindow : HWindowBase
{
    public Button btnCreate;
    public GameObject panel_nodata;
    public GameObject panel_hasdata;
    public UIToggleRoot toogleRoot;
    public UIListView unLoadList;
    public UIListView m_uploadlist;
    public GameObject progressPanel;
    /// <summary>
    /// Challenge count taken from the server reply field "n"; it stays 0 until a reply arrives.
    /// </summary>
    private int progress = 0; //挑战进度
    public Slider rewardProgress;
    public Button[] rewardButtons;
    protected override void OnCreate()
    {
        base.OnCreate();
    }

    /// <summary>
    /// Tabs 0 and 1 re-parent the single progressPanel under the panel they open, so it travels
    /// with them. Tab 2 opens Panel_hasdata and leaves progressPanel where it is.
    /// </summary>
    public void OnToggleSelect(int index)
    {
        switch (index)
        {
            case 0:
                Debug.Log(index);
                progressPanel.transform.parent = OpenPanel("Panel_Hot").transform;
                break;
            case 1:
                Debug.Log(index);
                progressPanel.transform.parent = OpenPanel("Panel_challenge").transform;
                break;
            case 2:
                Debug.Log(index);
                OpenPanel("Panel_hasdata");
                break;
            default:
                break;
        }

    }

    void Start()
    {
        unLoadList.Init();
        m_uploadlist.Init();
        toogleRoot.SetToggleSelect(OnToggleSelect);
    }

    protected override void OnWindowEnable()
    {
        base.OnWindowEnable();
        toogleRoot.SelectToggle(0);
        InitLevelList();
    }

    public override void OnRefresh()
    {
        base.OnRefresh();

        InitLevelList();

    }

    public void InitLevelList()
    {
        unLoadList.ClearItems();
        ChartManager.Instance.ReadMapList();

        m_uploadlist.ClearItems();

        // The error callback is empty, so on a failed request the slider and buttons keep their
        // earlier state.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("progress"), b =>
        {
            MessageStruct msg = MessageBundle.CreateMessageBundle(b).PacketMessageStruct("Daytask2");
            progress = msg.GetInt("n");
            // Progress is clamped to 0..20 and scaled to the slider's 0..1: 7 gives 0.35, and 25
            // gives 1.
            rewardProgress.value = Mathf.Clamp(progress, 0, 20) / 20f;

            MessageArray rewards = msg.GetMessageArray("list");

            // Entry i drives rewardButtons[i], so the server list order must match the button
            // array. Key 5 needs progress 5, key 10 needs 10, and any other key needs 20. A value
            // of 0 shows the button, and it becomes clickable only at that threshold. For example,
            // with progress 7 the key-5 button is clickable, the key-10 button is visible but
            // disabled, and any nonzero value hides its button.
            for (int i = 0; i < rewards.Count; i++)
            {
                if (rewards.GetMessageStruct(i).GetInt("key") == 5)
                {
                    if (rewards.GetMessageStruct(i).GetInt("value") == 0)
                    {
                        rewardButtons[i].gameObject.SetActive(true);
                        rewardButtons[i].interactable = false;
                        if (progress >= 5)
                            rewardButtons[i].interactable = true;
                    }
                    else
                    {
                        rewardButtons[i].gameObject.SetActive(false);
                    }
                }
                else if (rewards.GetMessageStruct(i).GetInt("key") == 10)
                {
                    if (rewards.GetMessageStruct(i).GetInt("value") == 0)
                    {
                        rewardButtons[i].gameObject.SetActive(true);
                        rewardButtons[i].interactable = false;
                        if (progress >= 10)
                            rewardButtons[i].interactable = true;
                    }
                    else
                    {
                        rewardButtons[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (rewards.GetMessageStruct(i).GetInt("value") == 0)
                    {
                        rewardButtons[i].gameObject.SetActive(true);
                        rewardButtons[i].interactable = false;
                        if (progress >= 20)
                            rewardButtons[i].interactable = true;
                    }
                    else
                    {
                        rewardButtons[i].gameObject.SetActive(false);
                    }

                }
            }

        }, e => { },
        () => { return UserInfoManager.userinfo.id; }
        );

    }

    public void RemoveUnLoadItem(GameObject item)
    {
        unLoadList.RemoveItem(item);
    }

    protected override void OnWindowDisable()
    {
        base.OnWindowDisable();
    }

    void Update()
    {

    }

    public void OnCreateClick()
    {
        // Clears ChartManager.selectEditMap before the status change and scene load.
        ChartManager.selectEditMap = "";
        GameCenter.Instance.GameStatus = GameStatus.Edit;
        GameCenter.Instance.LoadSceneAsync("EditScene");
    }
}
