/*
 * Lists levels in two modes chosen by a toggle. Index 0 reads locally saved maps through
 * ChartManager into UIEditItem rows. Other indexes fetch the player's uploaded levels from the
 * server into UIUpLoadItem rows. Creation activates only Centers[1] and takes the list view and
 * toggle group from it. CreateLevel switches GameCenter to Edit status and loads EditScene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelEdit : UIPanelExtension
{
    //[0]：创作列表   [1]：下载列表
    public GameObject[] Centers;

    //创作列表
    public UIListView unLoadList;


    // 单选按钮：选项切换列表
    public UIToggleRoot toggleGroup;

    private int selectIndex;

    //点击选项切换列表
    public void InitLevelList(int type)
    {

        unLoadList.DestroyAllItems();

        // The prefab is set before any AddItem call, so new rows use the prefab for the current
        // mode.
        GameObject itemObj = selectIndex == 0 ? AssetManager.Instance.LoadGameObject("UIEditItem", "UI/Item/UIEditItem") : AssetManager.Instance.LoadGameObject("UIUpLoadItem", "UI/Item/UIUpLoadItem");
        unLoadList.listItem = itemObj;

        if (selectIndex == 0)
        {

            List<SceneMapList> levels = ChartManager.Instance.ReadMapList();
            // A null map list adds nothing and skips MoveEnd.
            if (levels != null)
            {
                for (int i = 0; i < levels.Count; i++)
                {
                    GameObject go = unLoadList.AddItem();
                    if (go != null)
                    {
                        go.GetComponent<UIUnLoadItem>().SetInfo(levels[i]);
                    }
                }
                unLoadList.MoveEnd();
            }
        }
        else
        {
            UITipsWindow.Instance.ShowDialogLoading("loading...");
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("player_uploadchallenge_levellist"), (data) =>
            {
                UITipsWindow.Instance.CloseDialogLoading();
                List<XUserLevelVo> levels = new List<XUserLevelVo>();
                MessageData.CreateMessage(data).Pakcet2Object(levels);
                for (int i = 0; i < levels.Count; i++)
                {
                   
                  var  uiUpLoadItem = unLoadList.AddItem<UIUpLoadItem>();
                    uiUpLoadItem.setInfo(levels[i]);
                }
            }, (err) =>
            {
                UITipsWindow.Instance.ShowDialog(err, true);
            }, () =>
            {
                // The request body is just the player id.
                return XUserInfoManager.XUserInfo.id;
            });
        }
    }
    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();
        InitLevelList(selectIndex);
    }
    //创建面板，存储列表为默认选项
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        // Both centers are turned off, then only Centers[1] is turned back on.
        Centers[0].SetActive(false);
        Centers[1].SetActive(false);
        Centers[1].SetActive(true);
        // These lookups replace any references set in the inspector with the ones under
        // Centers[1].
        unLoadList = Centers[1].GetComponentInChildren<UIListView>();
        toggleGroup = Centers[1].GetComponentInChildren<UIToggleRoot>();
        unLoadList.Init();
        toggleGroup.SetToggleSelect((index) =>
        {
            selectIndex = index;
            InitLevelList(selectIndex);
        });
    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        // Resets to mode 0 before rebuilding the list.
        toggleGroup.SelectToggle(0);
        InitLevelList(selectIndex);
    }
    public override void OnPanelShut()
    {
        base.OnPanelShut();
    }

    public void CreateLevel()
    {
        // Clears the selected map before entering the editor, so the scene is not handed an
        // earlier selection.
        ChartManager.selectEditMap = "";
        GameCenter.Instance.GameStatus = GameStatus.Edit;
        GameCenter.Instance.LoadSceneAsync("EditScene");
    }
    public void RemoveUnLoadItem(GameObject item)
    {
        // Removed from the list view's tracking before the object is destroyed.
        unLoadList.RemoveItem(item);
        Destroy(item);
    }


}
