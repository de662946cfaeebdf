/*
 * Browses collectible items. Each filter toggle rebuilds the list from ChartManager's item info,
 * with buttons that show a preview, title and description. currentItem tracks which entry has its
 * highlight on, so only one is lit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelCollection : UIPanelExtension
{

    public UIListView list;
    public UIToggleRoot toggleRoot;
    public Image preview;
    public Text textTitle;
    public Text textDescript;
    private CollectionItem currentItem;


    public override void OnPanelCreate()
    {
        base.OnPanelCreate();

        toggleRoot.SetToggleSelect(OnToggleSelect);
        list.Init();

    }

    public void OnToggleSelect(int index)
    {
        list.ClearItems();
        // Index 0 means every type except 0, and other indexes match that type exactly. Example:
        // index 0 keeps types 1 and 2, while index 2 keeps only type 2.
        List<ItemInfo> items = index == 0 ? ChartManager.Instance.GetItemInfo().FindAll(v => v.type!=0) : ChartManager.Instance.GetItemInfo().FindAll(v => v.type == index);
        Debug.Log(items.Count);
        for (int i = 0; i < items.Count; i++)
        {
            GameObject go = list.AddItem();
            go.transform.GetChild(1).GetComponent<Image>().sprite = AssetManager.Instance.LoadSprite(items[i].texture, "Texture/2019/" + items[i].texture);
            go.GetComponent<CollectionItem>().itenID = items[i].itemID;
            SetButtonEvent(go.GetComponent<Button>(), items[i].itemID);
        }
        // With no matches, the list stays empty while the preview, texts and highlight keep their
        // earlier values.
        if (items.Count == 0)
        {
            return;
        }
        preview.sprite = AssetManager.Instance.LoadSprite(items[0].texture, "Texture/2019/" + items[0].texture);
        textTitle.text = items[0].itemName;
        textDescript.text = items[0].itemDes;
        if (currentItem != null)
        {
            currentItem.hightline.SetActive(false);
        }

        // After filling, the first entry is highlighted to match the preview shown above.
        currentItem = list.GetItem(0).GetComponent<CollectionItem>();
        currentItem.hightline.SetActive(true);
    }

    public void SetButtonEvent(Button btn, string id)
    {
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(()=>
        {
            // Reuses the sprite already loaded on the button's second child instead of loading it
            // again.
            preview.sprite = btn.transform.GetChild(1).GetComponent<Image>().sprite;
            textTitle.text = ChartManager.Instance.GetItemInfoByID(id).itemName;
            textDescript.text = ChartManager.Instance.GetItemInfoByID(id).itemDes;
            if (currentItem != null)
            {
                currentItem.hightline.SetActive(false);
            }

            currentItem = btn.GetComponent<CollectionItem>();
            currentItem.hightline.SetActive(true);
        });
    }

    public override void OnPanelDisplay()
    {
        base.OnPanelDisplay();
        toggleRoot.SelectToggle(0);
    }
}
