/*
 * Drives one row in a list of the user's uploaded levels, with edit and remove buttons.
 * SetLevelInfo must run before either button is clicked, because both handlers read levelItem.
 * Edit either asks for a new jackpot or loads the level into the edit scene, depending on
 * UIMainAllLevelWindow.selectIndex. Remove asks for confirmation, posts a delete request and, on a
 * zero result, takes this row out of the all-levels window.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMineUploadItem : MonoBehaviour {

    /// <summary>
    /// Level shown by this row, set only by SetLevelInfo.
    /// </summary>
    private XUserLevelVo levelItem;
    public Text text_name;
    public Text textAuthor;
    public Text text_upDate;
    public Button btn_edit;
    public Button btn_remove;
    // Start is called before the first frame update
    void Start() {
        btn_edit.onClick.AddListener(OnEditClick);
        btn_remove.onClick.AddListener(OnRemoveClick);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetLevelInfo(XUserLevelVo level) {
        levelItem = level;
        text_name.text = level.levelName;
    }

    void OnEditClick() {
        // When selectIndex is 1, edit means changing the level's jackpot rather than opening the
        // level.
        if (UIMainAllLevelWindow.selectIndex==1)
        {
            UITipsWindow.Instance.ShowDialog("",delegate()
            {
                string text = UITipsWindow.Instance.input.text;
                int jackpot;
                // Only whole-number input is sent: "50" posts jackpot 50, while "abc" or an empty
                // box just shuts the dialog.
                if (int.TryParse(text, out jackpot))
                {
                    BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("update_level_jackpot"), (byte[] reponseBytes) =>
                    {
                        
                    }, (string error) => {
                        
                    }, () =>
                    {
                        // Request body, in order: user id, level id, the constant 1, then the
                        // jackpot.
                        MessageData data = new MessageData();
                        data.AddInt(UserInfoManager.userinfo.id);
                        data.AddInt(levelItem.levelId);
                        data.AddInt(1);
                        data.AddInt(jackpot);
                        return data;
                    });
                }
                else
                {
                    UITipsWindow.Instance.Shut();
                }
            },delegate()
            {
                return;
            },TipWindowType.Input, "修改名为<color=#FF0000>"+ levelItem.levelName + "</color>关卡的奖池？");
        }
        else
        {
            UITipsWindow.Instance.ShowDialog("正在加载关卡请稍后。。。", delegate()
            {

            }, "");
            // Downloads the level file itself from levelUrl, not from a server endpoint.
            BerryNetObj.Instance.HttpGetBytes(levelItem.levelUrl, (byte[] bytes) =>
            {
                UITipsWindow.Instance.Shut();
                MessageData mData = new MessageData(bytes);
                // The downloaded level is unpacked into GameCenter's shared edit scene info.
                // Together with the status and current level set below, it must be in place before
                // LoadSceneAsync starts the edit scene.
                mData.Pakcet2Object(GameCenter.Instance.mEditSceneInfo);
                GameCenter.Instance.GameStatus = GameStatus.EditNet;
                GameCenter.Instance.currentNetlevelItem = levelItem;
                GameCenter.Instance.LoadSceneAsync("EditScene");
            }, (string error) => {
                UITipsWindow.Instance.ShowDialog(error, delegate()
                {
                    UITipsWindow.Instance.Shut();
                }, "");
                
            });
        }
        
    }

    void OnRemoveClick() {
        UITipsWindow.Instance.ShowDialog("您确定要删除名为<color=#FF0000>"+ levelItem.levelName + "</color>的关卡吗？",delegate() {
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("delete_level"), (byte[] bytes) =>
            {
                int result = MessageData.CreateMessage(bytes).GetInt();
                // A first int of 0 in the reply counts as a successful delete. Any other value
                // leaves the row in place without a message.
                if (result==0)
                {
                    UIMainAllLevelWindow allLevelWindow= HWindowManager.Instance.GetWindow("Canvas_AllLevel") as UIMainAllLevelWindow;
                    // Assumes the window named "Canvas_AllLevel" is a UIMainAllLevelWindow;
                    // otherwise the cast yields null and this call throws.
                    allLevelWindow.RemoveLevelItem(this.gameObject);
                    Debug.LogError("删除");
                }
                
            }, (string error) => {
                UITipsWindow.Instance.ShowDialog(error, delegate() {
                    UITipsWindow.Instance.Shut();
                },"");
            }, () =>
            {
                MessageData data = new MessageData();
                data.AddInt(UserInfoManager.userinfo.id);
                data.AddInt(levelItem.levelId);
                // The current selectIndex is sent as well, so the delete carries which list the
                // row came from.
                data.AddInt(UIMainAllLevelWindow.selectIndex);
                return data;
            });
        },delegate() {
            UITipsWindow.Instance.Shut();
        });
    }
}
