/*
 * Reward popup that shows queued EmailReward entries one at a time. Display dequeues one and shows
 * its sprite and count. It blocks advancing until a 0.5 timer fires, then advances on its own at 1
 * if nothing else has started a display. nextBtn advances early once the block clears, and an
 * empty queue hides both panels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XNetData;

public class UIGainItemWindow : MonoBehaviour
{
    Queue<EmailReward> rewards = new Queue<EmailReward>();
    public Image img_item;
    public Text txt_itemnum;
    public Button nextBtn;
    bool hasdisplay=true;
    public GameObject backpanel;
    public GameObject infopanel;
    public static UIGainItemWindow Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void AddShowItem(List<EmailReward> rewards)
    {
        // Replaces the whole queue, dropping any rewards still waiting, then starts showing.
        this.rewards= GameUtils.ListToQueue<EmailReward>(rewards);
        Display();
    }

    public void AddShowItem(int id,int num)
    {
        rewards.Enqueue(new EmailReward(id, num));
        Display();
    }
    public void AddItem(int id, int num)
    {
        rewards.Enqueue(new EmailReward(id, num));
    }
    public void Display()
    {
        if(rewards.Count>0)
        {
            hasdisplay = false;
            var reward = rewards.Dequeue();

            infopanel.SetActive(false);
            StartCoroutine(HTimer.Timing(0.1f, () => {
                infopanel.SetActive(true);
            }));
            backpanel.SetActive(true);
            img_item.sprite = AssetManager.Instance.LoadSprite(ChartManager.Instance.GetItemInfoByID(reward.iconId+"").texture, "");
            // The count shows only above 1: num 1 gives empty text, num 3 gives "3".
            txt_itemnum.text = reward.num > 1 ? reward.num + "" : "";
            StartCoroutine(HTimer.Timing(0.5f, () =>
            {
                hasdisplay = true;
            }));
            // Example: pressing nextBtn at 0.6 starts a new Display that keeps hasdisplay false
            // until 1.1. This 1.0 timer from the earlier item then finds it false and does not
            // skip ahead.
            StartCoroutine(HTimer.Timing(1f, () => {
                if (hasdisplay)
                    Display();
            }));
        }
        else
        {
            backpanel.SetActive(false);
            infopanel.SetActive(false);
        }
    }

    // Use this for initialization
    void Start()
    {
        nextBtn.onClick.AddListener(()=> {
            if (hasdisplay)
                Display();
        });
    }

    // Update is called once per frame
    void Update()
    {

    }

}
