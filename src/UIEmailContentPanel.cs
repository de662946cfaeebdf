/*
 * Fills a mail detail panel. Each setter writes one Text field, and AddReward rebuilds the reward
 * icons under rewardRoot from a list. Showing and hiding ContentPanel is separate from filling it,
 * so the two can be called in either order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIEmailContentPanel : MonoBehaviour
{
    public Text text_emailtitle;
    public Text text_indate;
   
    public Text text_emailcontent;
    public Transform rewardRoot;
    public Button btn_draw;
    public Button btn_delete;
    public GameObject reward_panel;

    /// <summary>
    /// Reward items built by the last AddReward call, kept so the next call can destroy them before
    /// it builds new ones.
    /// </summary>
    private List<GameObject> rewards=new List<GameObject>();
    public GameObject ContentPanel;
    void Start () {
		
	}  
	void Update () {
		
	}
    public void ShowContentPanel()
    {
        ContentPanel.SetActive(true);
    }
    public void HideContentPanel()
    {
        ContentPanel.SetActive(false);
    }
    //设置邮件标题
    public void SetEmailTitle(string title)
    {
        text_emailtitle.text = title;
    }
    //设置邮件存在时间
    public void SetInDate(string indate)
    {
        text_indate.text = indate;
    }
    //设置邮件正文
    public void SetEmailContent(string content)
    {
        text_emailcontent.text = content;
    }
    //设置邮件奖励
    public void AddReward(List<EmailReward> emailRewards)
    {
        for (int i=0;i< rewards.Count; i++)
        {
            Destroy(rewards[i].gameObject);
        }
        rewards.Clear();
        // The prefab is loaded once per call, then cloned once for each reward.
        GameObject rewardObj = AssetManager.Instance.LoadGameObject("rewardItem", "UI/rewardItem");
        // A mail with zero rewards hides the whole reward area, so no empty panel is shown.
        if (emailRewards.Count > 0)
        {
            reward_panel.SetActive(true);
        }
        else
        {
            reward_panel.SetActive(false);
        }
        for (int i = 0; i < emailRewards.Count; i++)
        {
            GameObject go = GameObject.Instantiate(rewardObj);
            go.transform.SetParent(rewardRoot);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            // The icon's item data is looked up by iconId as a string, and that item's texture
            // field names the sprite.
            go.GetComponent<Image>().sprite = AssetManager.Instance.LoadSprite(ChartManager.Instance.GetItemInfoByID(Convert.ToString(emailRewards[i].iconId)).texture);
            go.GetComponentInChildren<Text>().text = Convert.ToString(emailRewards[i].num);
            rewards.Add(go);
        }
    }
}
