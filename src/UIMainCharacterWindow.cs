/*
 * Shows a character gallery in which each toggle index picks one entry of infos. OnCreate
 * registers the toggle callback and prepares the list, and each enable selects toggle 0. A
 * selection rebuilds the list with one item for that character and fills the description panel.
 * Clicking that item fills the panel again from the same entry.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

//人物的一些资料
[Serializable]
public class CharacterInfo
{
    public string name;
    public Sprite sprite;
    public string desc;
}

public class UIMainCharacterWindow : HWindowBase
{
    
    public UIToggleRoot toggleRoot;

    public UIListView listView;

    public Transform description;

    /// <summary>
    /// Indexed directly by toggle index, so it needs at least as many entries as there are toggles.
    /// </summary>
    [SerializeField] public CharacterInfo[] infos;

    // Use this for initialization
    protected override void OnCreate()
    {
        base.OnCreate();
        // The callback is registered before any toggle can be selected, so the first selection on
        // enable already reaches OnToggleSelectEvent.
        toggleRoot.SetToggleSelect(OnToggleSelectEvent);
        listView.Init();
    }

    protected override void OnWindowEnable()
    {
        base.OnWindowEnable();
        // Resets the view to infos[0] on every enable, as long as the toggle root raises the
        // registered callback.
        toggleRoot.SelectToggle(0);
    }

    void OnToggleSelectEvent(int index)
    {
        // Clearing first keeps exactly one item in the list per selection.
        listView.ClearItems();
        UIMainCollectItem item = listView.AddItem(-1).GetComponent<UIMainCollectItem>();
        item.itemimg.sprite = infos[index].sprite;
        item.SetEnable();
        UpdateInfo(infos[index]);

        ButtonEvent(item.GetComponent<Button>(),infos[index]);
    }

    public void ButtonEvent(Button btn, CharacterInfo info)
    {
        // Removing old listeners first means repeated calls on the same button leave a single
        // handler, bound to the latest info.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => {
            UpdateInfo(info);
        });
    }

    private void UpdateInfo(CharacterInfo info)
    {
        // Find returns null if a child with this exact name is missing, and GetComponent on it
        // then throws. The name shown gets a "Mr." prefix, so "Lee" shows as "Mr.Lee".
        description.Find("Text_Name").GetComponent<Text>().text = "Mr." + info.name;
        description.Find("Text_Discrib").GetComponent<Text>().text = info.desc;
        description.Find("Image_preview").GetComponent<Image>().sprite = info.sprite;
    }

}
