/*
 * Shows one challenge level and starts it when Play is pressed. SetInfo stores the XUserLevelVo
 * and fills the pass marker, author name, level name and two labels. LoadLevel uses the stored
 * record for a check request, then downloads the level file and hands everything to GameCenter to
 * load the edit scene.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;

public class XUIChallengeItem: MonoBehaviour
{
    public GameObject isPass;
    public UnityEngine.UI.RawImage imageThumbnail;
    public UIText uITextUserName;
    public UIText uITextLevelName;
    public UnityEngine.UI.Button buttonPlay;
    public UIText uITextLablOne;
    public UIText uITextLablTwo;
    private XUserLevelVo xUserLevelVo;
    private EditSceneInfo mEditSceneInfo;
    public void PutSceneInfo(byte[] data)
    {
        MessageData messageData = MessageData.CreateMessage(data);
        messageData.Pakcet2Object(mEditSceneInfo);
    }
    public void SetTexture(string url)
    {
    }
    private void Start()
    {
        buttonPlay.onClick.AddListener(LoadLevel);
    }
    public void SetInfo(XUserLevelVo xUserLevelVo)
    {
        this.xUserLevelVo = xUserLevelVo;
        SetTexture(xUserLevelVo.levelUrl);
        // Any nonzero passed count shows the isPass marker; only zero hides it.
        if (xUserLevelVo.levelPassedNum == 0)
        {
            isPass.SetActive(false);
        }
        else
        {
            isPass.SetActive(true);
        }
        // A null user name shows as empty text.
        uITextUserName.text = xUserLevelVo.userName==null?"":xUserLevelVo.userName;
        uITextLevelName.text = xUserLevelVo.levelName;
        // levelLabel needs at least two comma-separated entries, because textList[0] and
        // textList[1] are both read. For "3,5", each entry goes through XLabelUtils.LabelType.
        string[] textList = xUserLevelVo.levelLabel.Split(',');
        uITextLablOne.text = XLabelUtils.LabelType(textList[0]);
        uITextLablTwo.text = XLabelUtils.LabelType(textList[1]);
    }
    private void LoadLevel()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        // There are two requests in sequence. play_level_before is posted first, and only a
        // leading 0 in its reply starts the download from levelUrl. Any other value shows a
        // failure dialog.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("play_level_before"), b =>
        {
            MessageData messageData = MessageData.CreateMessage(b);
            if(messageData.GetInt() == 0)
            {
                BerryNetObj.Instance.HttpGetBytes(xUserLevelVo.levelUrl, (bytes) =>
                 {
                     Debug.Log("用户ID" + xUserLevelVo.uid);
                     UITipsWindow.Instance.CloseDialogLoading();
                     // Scene bytes, the level record and the Gaming status are all handed to
                     // GameCenter before LoadSceneAsync starts loading EditScene.
                     GameCenter.Instance.PutSceneInfo(bytes);
                     GameCenter.Instance.PutPalyerLevel(xUserLevelVo);
                     GameCenter.Instance.GameStatus = GameStatus.Gaming;
                     GameCenter.Instance.LoadSceneAsync("EditScene");
                 },(e) =>
                 {
                     UITipsWindow.Instance.ShowDialog(e,true);
                 });
            }
            else
            {
                UITipsWindow.Instance.ShowDialog("进入关卡失败", true);
            }

        },(e)=>
        {
            UITipsWindow.Instance.ShowDialog(e, true);
        },()=>
        {
            // The body is, in order: the current user id, the string "1", then the level id.
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            messageData.AddString("1");
            messageData.AddInt(xUserLevelVo.levelId);
            return messageData;
        });
    }
}
