/*
 * Lists the player's saved editor maps and starts new ones. Each refresh destroys all items, sets
 * the XUIEditItem prefab and adds one XUIUnloadItem per entry from ChartManager.ReadMapList, then
 * updates the currency text. Two buttons show and hide an explanation object. The create button
 * sets edit mode and loads EditScene, and RemoveUnLoadItem lets an item take itself out of the
 * list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XUIPanelEdit : UIPanelExtension
{
    public Button buttonClose;

    public UIListView unLoadList;

    public UIText uITextCurrency;
  
    //筛选条件
    private int selectIndex = 0;

    public Button button;

    public Button buttonRetrun;

    public GameObject goExplain;

    public Button buttonEstablish;
    /// <summary>
    /// 获取关卡列表
    /// </summary>
    /// <param name="type"></param>
    public void InitLevelList(int type)
    {
        // Items are destroyed before the prefab is reassigned, so new items always come from the
        // freshly loaded prefab.
        unLoadList.DestroyAllItems();
        unLoadList.listItem = AssetManager.Instance.LoadGameObject("XUIEditItem", "UI/Item/XUIEditItem");
        List<SceneMapList> list = ChartManager.Instance.ReadMapList();
        // A null map list leaves the list empty, but the loading dialog is still shut.
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                GameObject itemPrefab = unLoadList.AddItem();
                // A null result from AddItem is skipped, so only created items get their map info.
                if (itemPrefab != null)
                {
                    itemPrefab.GetComponent<XUIUnloadItem>().SetInfo(list[i]);
                }
            }
            unLoadList.MoveEnd();
        }
        UITipsWindow.Instance.Shut();
    }
    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();
        // Every refresh rebuilds the whole list rather than updating it.
        InitLevelList(selectIndex);
        uITextCurrency.text = XUserInfoManager.XUserInfo.money_one + "";
    }
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        buttonClose.onClick.AddListener(() => {
            BasePanel.Shut();
        });
        unLoadList.Init();

        buttonRetrun.onClick.AddListener(()=> {goExplain.SetActive(false); });

        button.onClick.AddListener(() => {goExplain.SetActive(true);});

        buttonEstablish.onClick.AddListener(() => { CreateLevel();});
    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        
    }
  

    public override void OnPanelShut()
    {
        base.OnPanelShut();
    }

    public void CreateLevel()
    {
        // Both the map selection and the game status are set before the async scene load begins.
        ChartManager.selectEditMap = "";
        GameCenter.Instance.GameStatus = GameStatus.Edit;
        GameCenter.Instance.LoadSceneAsync("EditScene");
    }
    public void RemoveUnLoadItem(GameObject item)
    {
        unLoadList.RemoveItem(item);
    }
}
