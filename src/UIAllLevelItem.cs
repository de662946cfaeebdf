/*
 * Shows one shared level's name and author. When its start button is clicked, it downloads the
 * level bytes, fills GameCenter's edit scene info from them and loads EditScene.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAllLevelItem : MonoBehaviour {

    UserLevel level;

    public Button btn_start;
    public Text txt_levelName;
    public Text txt_levelUser;
	// Use this for initialization
	void Start () {
        btn_start.onClick.AddListener(OnStartClick);
    }
	public void SetLevel(UserLevel level) {
        this.level = level;
        txt_levelName.text = level.levelName;
        txt_levelUser.text = level.levelUser;
    }

    /// <summary>
    /// SetLevel must run before any click, because the handler reads level.levelURL and
    /// level.levelVo; on a failed download, the error dialog's callback closes the tips window.
    /// </summary>
    void OnStartClick() {
        UITipsWindow.Instance.ShowDialog("正在加载关卡。。。", () => { }, "");
        BerryNetObj.Instance.HttpGetBytes(level.levelURL, (byte[] bytes) => {
            GameCenter.Instance.GameStatus = GameStatus.Gaming;
            MessageData message = new MessageData(bytes);
            message.Pakcet2Object(GameCenter.Instance.mEditSceneInfo);
            GameCenter.Instance.PutPalyerLevel(level.levelVo);
            GameCenter.Instance.LoadSceneAsync("EditScene");
        }, (string error) => {
            UITipsWindow.Instance.ShowDialog(error, () => UITipsWindow.Instance.Shut(), "");
        });
    }
}
