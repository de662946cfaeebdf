/*
 * Acts as a palette button for one scene item in the editor. SetItemInfo stores the item's chart
 * entry, sets its label and loads its sprite from the texture named for its id. A click on an item
 * already marked as clicked cancels the selection through SceneEditController. Otherwise it calls
 * onPointDownEvent and marks the item clicked, but only when no drag is in progress and a handler
 * is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class UISceneItem : UIButtonItem
{
    public Image itemImage;
    public Text itemText;
    [SerializeField]
    public SceneItemChart sceneItemInfo;
    public Action<UISceneItem> onPointDownEvent;
    public Button button;
    public bool isClick = false;
    public bool isSelectItem = true;
    // Use this for initialization
    void Start()
    {
        button.onClick.AddListener(() => {

            if (isClick)
            {
                SceneEditController.Instance.CancleSelectItem();
            }
            else 
            {
                if (isSelectItem && onPointDownEvent != null)
                {
                    onPointDownEvent(this);
                    isClick = true;
                }
            }
            Debug.Log(isClick);
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
    protected override void PointerBeginDrag()
    {
        base.PointerBeginDrag();
        // Blocks selection while dragging, and PointerEndDrag turns it back on.
        isSelectItem = false;
    }

    protected override void PointerEndDrag()
    {
        base.PointerEndDrag();
        isSelectItem = true;
       
    }

    public void SetItemInfo(SceneItemChart info)
    {
        sceneItemInfo = info;
        SetText(info.sceneItemName);
        // The texture name looked up by id is used both as the asset name and under the
        // Texture/2019/ path.
        Sprite sprite = AssetManager.Instance.LoadSprite(
              ChartManager.Instance.GetItemInfoByID(info.id).texture,
                    "Texture/2019/" + ChartManager.Instance.GetItemInfoByID(info.id).texture);
        // When no sprite loads, the image keeps whatever sprite it already had.
        if (sprite != null)
        {
            SetImage(sprite);
        }
    }

    public void SetImage(Sprite spr)
    {
        itemImage.sprite = spr;
    }

    public void SetText(string text)
    {
        itemText.text = text;
    }

    protected override void PointerDown()
    {
        base.PointerDown();
    }

    protected override void PointerUp()
    {
        base.PointerUp();
    }
}
