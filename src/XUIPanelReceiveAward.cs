/*
 * A reward popup. Each display plays the award sound and adds one reward row to the list, while a
 * transform spins every frame. Closing clears the rows, shuts the panel, and calls
 * XUIPanelAchievement.AllGetAward.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class XUIPanelReceiveAward : UIPanelExtension
{
    public Transform transformOne;
    private float speed = 0.1f;

    public Button buttonClose;
    public UIListView uIListView;

    public static XUIPanelReceiveAward instance;

    private AwardItem awardItem;

    private void Awake()
    {
        instance = this;
    }
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        buttonClose.onClick.AddListener(() =>
        {
            uIListView.ClearItems();
            BasePanel.Shut();
            XUIPanelAchievement.Instance.AllGetAward();

        });
    }

    private void Update()
    {
        // Rotates 0.1 degrees per frame rather than per second, so the spin rate follows the frame
        // rate.
        transformOne.Rotate(Vector3.forward * speed);
    }

    public override void OnPanelDisplay(object data)
    {
        base.OnPanelDisplay(data);
        AudioManager.Instance.PlayAudioClip("Audio-Award");
        // data must be an AwardItem or the cast throws.
        awardItem = (AwardItem)data;
        uIListView.AddItem<XAwardItem>().SetInfo(awardItem);
    }
}
