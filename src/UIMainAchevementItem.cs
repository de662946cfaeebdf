/*
 * Builds one achievement row with a claim button. SetInfo stores the achievement, clears old
 * reward icons and adds one icon per reward, each linked to the shared description panel.
 * SetStatus must follow, since it reads the stored condition, appends progress and wires the
 * button. A claim posts the user and achievement ids; a result of 1 makes the achievement window
 * mark the entry and re-sort.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMainAchevementItem : MonoBehaviour {

    public Text description;
    public Transform content;
    public Button btn;
    public GameObject btn_gou;

    public AchievementInfo ainfo;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void SetInfo(AchievementInfo info,GameObject descPanel) {
        ainfo = info;
        GameObject rewartItem = AssetManager.Instance.LoadGameObject("rewardItem", "UI/rewardItem");
        // Old icons are found by their TextButton component, the same component each new icon is
        // given its panel through below.
        Clear();
        description.text = info.description;
        for (int i = 0; i < info.reward.Count; i++) {
            GameObject item = Instantiate(rewartItem);
            item.transform.SetParent(content);
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            item.GetComponent<Image>().sprite = AssetManager.Instance.LoadSprite(ChartManager.Instance.GetItemInfoByID(info.reward[i].itemID).texture, "");
            item.GetComponentInChildren<Text>().text = info.reward[i].num+"";
            item.GetComponent<TextButton>().rect = descPanel.GetComponent<RectTransform>();
        }
    }

    public void SetStatus(int plan,int status) {
        // Shown progress is capped at the condition, so plan 7 with condition 5 shows (5/5); the
        // text is appended, so each extra SetStatus adds another suffix.
        description.text += "(" + (plan >= ainfo.condition ? ainfo.condition : plan) + "/" + ainfo.condition + ")";
        // Listeners are cleared first so repeated calls do not stack claim handlers; only a met
        // condition makes the button claim.
        btn.onClick.RemoveAllListeners();
        if (plan >= ainfo.condition)
        {
            btn.GetComponent<Image>().sprite = AssetManager.Instance.LoadSprite("ach_lingqu", "");
            btn.onClick.AddListener(GetRewardClick);
        }
        else
        {
            btn.GetComponent<Image>().sprite = AssetManager.Instance.LoadSprite("bukelingqu", "");
        }
        // status 1 hides the claim button, shows the tick and greys the row; any other value
        // restores them.
        if (status == 1)
        {
            btn.gameObject.SetActive(false);
            btn_gou.SetActive(true);
            GetComponent<Image>().color = Color.gray;
        }
        else
        {
            btn.gameObject.SetActive(true);
            btn_gou.SetActive(false);
            GetComponent<Image>().color = Color.white;
        }
    }

    void GetRewardClick() {
        Debug.Log("正在领取奖励");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetAchevementRewardUrl,
            (byte[] b) => {
                // The response's first int is the result; only 1 counts as success, and other
                // values do nothing.
                MessageData md = MessageData.CreateMessage(b);
                int result = md.GetInt();
                if (result == 1) {
                    UITipsWindow.Instance.ShowDialog("领取成功，请检查邮箱信息", true);
                    (HWindowManager.Instance.GetWindow("Canvas_Achievement") as UIMainAchevementWindow).ChangeStatus(int.Parse(ainfo.achID));
                    (HWindowManager.Instance.GetWindow("Canvas_Achievement") as UIMainAchevementWindow).Sort();
                }
            },
            (string e) => {
                UITipsWindow.Instance.ShowDialog(e, true);
                },
            () => {
                // The last callback returns the request body: the user id, then the achievement
                // id, both ints, so achID must be numeric.
                MessageData md = new MessageData();
                md.AddInt(UserInfoManager.userinfo.id);
                md.AddInt(int.Parse(ainfo.achID));
                return md;
                });
    }

    public void Clear()
    {
        TextButton[] items= content.GetComponentsInChildren<TextButton>();
        foreach (TextButton item in items) {
            Destroy(item.gameObject);
        }
    }
}
