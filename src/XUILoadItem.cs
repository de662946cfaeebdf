/*
 * Drives one expandable level row in a list. setInfo stores the level record, the owning
 * UIListView and the row position, resets the row to its collapsed 1120×210 layout, and fills the
 * name, time, praise and pass counts, labels and author head. The extend button toggles the row.
 * Expanding scrolls the parent content past the earlier rows, grows the row and fetches a synopsis
 * for the extra fields; collapsing restores the collapsed layout. Other buttons post requests that
 * open the author's profile or the level details panel, or download the level and start EditScene.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class XUILoadItem: MonoBehaviour
{
    private XUserLevelVo xUserLevel; //关卡基础数据
    public UIText uITextLeveName;//关卡名
    public UIText uITextTime;//关卡时间
    public UnityEngine.UI.RawImage imageThumbnail;//关卡缩略图
    public UIText uITextLike;//关卡赞
    public UIText uITextPlay;//关卡play
    public UIText uITextLabelOne;//关卡标签一
    public UIText uITextLabelTwo;//关卡标签二
    public UnityEngine.UI.Image imageUserHead;//玩家头像
    public UIText uITextUserName;//玩家昵称
    public UnityEngine.UI.Image imageIsPass;//是否完成
    public UnityEngine.UI.Button buttonExtend;//关卡展开icon
    public RectTransform rtExtend;//当前预置体RectTransform
    public GameObject goExtend;//关卡内部详细信息
    /// <summary>
    /// Expansion state: 0 means collapsed. It becomes nonzero only when the synopsis reply arrives,
    /// and the collapse branch sets it back to 0.
    /// </summary>
    private int number;//点击
    public RectTransform rectTransform; //UI位置
    public UnityEngine.UI.Image imageExtendUserHead;//展开栏玩家头像
    public UIText uITextExtendTime;//展开栏玩家时间
    public UIText uITextExtendUserName;//展开栏玩家昵称
    public UIText uITextExtendPass;//展开栏玩家
    public UIText uITextExtendLeveID;//展开栏-关卡ID
    public UIText uITextExtendMoney;//展开栏-关卡费用
    public UnityEngine.UI.Button buttonExtendInform;//展开栏举报
    public UnityEngine.UI.Button buttonExtendParticulars;//展开栏-详情页
    public UnityEngine.UI.Button buttonExtendStart;//展开栏-开始
    public UnityEngine.UI.Button buttonUserHead;//点击玩家头像 
    /// <summary>
    /// Set by setInfo; the expand branch reads the heights of earlier rows through GetItem.
    /// </summary>
    private UIListView uIListView; //List
    /// <summary>
    /// Taken in Start from the row's direct parent; the expand branch moves it to scroll the list.
    /// </summary>
    private RectTransform rectTransformContent; //ListView最下面的content
    /// <summary>
    /// The position passed to setInfo. The expand branch sums the numberItem − 1 rows before this
    /// one.
    /// </summary>
    private int numberItem;//item数量
    /// <summary>
    /// Scratch total for the expand branch, zeroed after each use so sums never carry over.
    /// </summary>
    private float contentOffset;//高度差
    public UnityEngine.UI.Image imagePlayer;
    public UnityEngine.UI.Image imageBG;
    public Sprite spriteOne;
    public Sprite spriteTwo;
    private void Start()
    {
        buttonExtend.onClick.AddListener(ButtonExtendListener);
        buttonExtendParticulars.onClick.AddListener(ButtonExtendParticularsListener);
        buttonExtendStart.onClick.AddListener(LoadLevel);
        buttonUserHead.onClick.AddListener(ButtonUserHeadListener); //打开用户信息
        // Cached once here; this requires the row's parent to carry a RectTransform.
        rectTransformContent = transform.parent.GetComponent<RectTransform>();
        imageBG.sprite = spriteOne;
    }
    /// <summary>
    /// 玩家信息
    /// </summary>
    private void ButtonUserHeadListener()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        // Posts the level author's uid, then the current user's id, to get_design_info. It decodes
        // the reply into XUserInfoData and shows it in the user-information panel; failure shows
        // an error dialog.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_design_info"), (b) =>
         {
             XUserInfoData xUserInfoData = new XUserInfoData();
             Debug.Log(b.Length + "----" + b);
             MessageData.CreateMessage(b).Pakcet2Object(xUserInfoData);
             HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelUserInfomation>().BasePanel.Display(xUserInfoData);
             UITipsWindow.Instance.Shut();

         }, (e) =>
         {
             UITipsWindow.Instance.ShowDialog("请求数据失败", true);
         }, () =>
         {
             MessageData messageData = new MessageData();
             messageData.AddInt(xUserLevel.uid);
             messageData.AddInt(XUserInfoManager.XUserInfo.id);
             return messageData;
         });
    }
    /// <summary>
    /// 填装
    /// </summary>
    public void setInfo(XUserLevelVo levelinfo, UIListView uIListView, int position)
    {
        // The values stored here feed the later handlers: the position for scrolling, the list
        // view for row heights and the level record for every request.
        numberItem = position;
        this.uIListView = uIListView;
        xUserLevel = levelinfo;
        imageBG.sprite = spriteOne;
        // Restores the collapsed size, hidden detail block and base position, the same values the
        // collapse branch uses, so a newly filled row starts collapsed.
        rtExtend.sizeDelta = new Vector2(1120, 210);
        goExtend.SetActive(false);
        rectTransform.anchoredPosition = new Vector2(-420, 0);
        uITextLeveName.text = xUserLevel.levelName;
        uITextTime.text = xUserLevel.updateTime == null ? "" : xUserLevel.updateTime;
        uITextLike.text = xUserLevel.levelPraiseNum + "";
        uITextPlay.text = xUserLevel.levelPassedNum + "";
        // levelLabel must hold at least two comma-separated entries, because textList[0] and
        // textList[1] are both read.
        string[] textList = xUserLevel.levelLabel.Split(',');
        uITextLabelOne.text = XLabelUtils.LabelType(textList[0]);
        uITextLabelTwo.text = XLabelUtils.LabelType(textList[1]);
        // When the level belongs to the signed-in user, the name and head come from
        // XUserInfoManager.XUserInfo instead of the level record. Otherwise both branches take the
        // same steps.
        if (levelinfo.uid == XUserInfoManager.XUserInfo.id)
        {
            uITextUserName.text = XUserInfoManager.XUserInfo.username;
            string[] avatar = XUserInfoManager.XUserInfo.head.Split(',');
            // A head without a comma splits into one element, so avatar[1] is read only when a
            // comma exists; otherwise ResourcesImage gets an empty name.
            if (!Regex.IsMatch(XUserInfoManager.XUserInfo.head, ","))
            {
                buttonUserHead.GetComponent<Image>().sprite = XResourcesUtils.ResourcesImage("");
            }
            else
            {
                buttonUserHead.GetComponent<Image>().sprite = XResourcesUtils.ResourcesImage(avatar[1]);
            }
            // avatar[0] must parse to 0–5 to index avatars; a head of "4,a" loads sprite
            // "ui_avatar5" from Texture/2019/UI/.
            imageUserHead.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(avatar[0])], "Texture/2019/UI/" + avatars[int.Parse(avatar[0])]);
            LoadPreviewImage(xUserLevel.levelUrl);
        }
        else
        {
            uITextUserName.text = xUserLevel.userName;
            string[] avatar = xUserLevel.head.Split(',');
            if (!Regex.IsMatch(xUserLevel.head, ","))
            {
                buttonUserHead.GetComponent<Image>().sprite = XResourcesUtils.ResourcesImage("");
            }
            else
            {
                buttonUserHead.GetComponent<Image>().sprite = XResourcesUtils.ResourcesImage(avatar[1]);
            }
            imageUserHead.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(avatar[0])], "Texture/2019/UI/" + avatars[int.Parse(avatar[0])]);
            LoadPreviewImage(xUserLevel.levelUrl);
        }
        // Only an isPassed of 0 hides the completion marker; any other value shows it.
        if (xUserLevel.isPassed == 0)
        {
            imageIsPass.gameObject.SetActive(false);
        }
        else
        {
            imageIsPass.gameObject.SetActive(true);
        }

    }
    /// <summary>
    /// 加载缩略图
    /// </summary>
    public void LoadPreviewImage(string url)
    {
    }
    /// <summary>
    /// 展开
    /// </summary>
    private void ButtonExtendListener()
    {
        // Toggles on number: 0 expands and fetches the synopsis, anything else collapses.
        if (number == 0)
        {
            XUIPanelChallengeMode.Instance.Init();
            UITipsWindow.Instance.ShowDialogLoading("loading...");
            imageBG.sprite = spriteTwo;
            #region 设置新的坐标
            // Sums the heights of rows 0 to numberItem − 2 plus a fixed 40 for each of them, and
            // uses the total as the content's y position. Example: numberItem 3 with two earlier
            // rows of 210 gives 420 + 80 = 500.
            for (int i = 0; i < numberItem - 1; i++)
            {
                contentOffset += uIListView.GetItem(i).GetComponent<RectTransform>().rect.height;

            }
            contentOffset += (numberItem - 1) * 40;
            Debug.Log("有多少个预制体：" + numberItem);
            rectTransformContent.anchoredPosition = new Vector2(0, contentOffset);
            Debug.Log("开始展开：" + contentOffset);
            // Reset so the next expansion sums from zero instead of adding to this total.
            contentOffset = 0;
            #endregion
            // Expanded layout is height 550 at y 145, against 210 at y 0 when collapsed.
            rtExtend.sizeDelta = new Vector2(1120, 550);
            goExtend.SetActive(true);
            rectTransform.anchoredPosition = new Vector2(-420, 145);
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_level_synopsis"), (b) =>
            {
                XLevelSynopsisVo xLevelSynopsisVo = new XLevelSynopsisVo();
                MessageData messageData = MessageData.CreateMessage(b);
                messageData.Pakcet2Object(xLevelSynopsisVo);
                // An lpv.lid of -1 or a passedNum of 0 fills the player fields with dashes and
                // hides the head image. The level id and money are shown in both cases.
                if (xLevelSynopsisVo.lpv.lid == -1 || xLevelSynopsisVo.passedNum == 0)
                {
                    uITextExtendTime.text = "- -";
                    uITextExtendUserName.text = "- -";
                    uITextExtendPass.text = "- -";
                    uITextExtendLeveID.text = xLevelSynopsisVo.lid + "";
                    uITextExtendMoney.text = xLevelSynopsisVo.money + "";
                    imageExtendUserHead.gameObject.SetActive(false);
                }
                else
                {
                    imageExtendUserHead.gameObject.SetActive(true);
                    string[] avatar = xLevelSynopsisVo.lpv.head.Split(',');
                    // The head sprite is loaded before the comma check, so avatar[0] must parse to
                    // 0–5 here as well.
                    imageExtendUserHead.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(avatar[0])], "Texture/2019/UI/" + avatars[int.Parse(avatar[0])]);
                    if (!Regex.IsMatch(xLevelSynopsisVo.lpv.head, ","))
                    {
                        imagePlayer.sprite = XResourcesUtils.ResourcesImage("");
                    }
                    else
                    {
                        imagePlayer.sprite = XResourcesUtils.ResourcesImage(avatar[1]);
                    }
                    uITextExtendTime.text = GameUtils.IntToTiemrStr(xLevelSynopsisVo.lpv.playTime);
                    uITextExtendUserName.text = xLevelSynopsisVo.lpv.username;
                    // The pass rate is passedNum / ChallageNum rounded to two decimals, then
                    // multiplied by 100. For example, 1 pass in 4 challenges gives 0.25 and the
                    // text "25%".
                    double passed = Math.Round(((double)xLevelSynopsisVo.passedNum / xLevelSynopsisVo.ChallageNum), 2) * 100;
                    uITextExtendPass.text = passed + "%";
                    uITextExtendLeveID.text = xLevelSynopsisVo.lid + "";
                    uITextExtendMoney.text = xLevelSynopsisVo.money + "";
                }
                // number changes only here, after the reply arrives. Until then the row still
                // counts as collapsed, so another click runs the expand branch again.
                number++;
                UITipsWindow.Instance.Shut();
            }, (e) =>
            {
                UITipsWindow.Instance.ShowDialog(e, true);
            }, () =>
            {
                // Unlike the other requests, the body here is the bare level id.
                return xUserLevel.levelId;
            });

        }
        else if (number != 0)
        {
            // Collapsing applies the same layout and background that setInfo sets.
            imageBG.sprite = spriteOne;
            rtExtend.sizeDelta = new Vector2(1120, 210);
            goExtend.SetActive(false);
            rectTransform.anchoredPosition = new Vector2(-420, 0);
            number = 0;
        }
    }
    /// <summary>
    /// 详细信息
    /// </summary>
    private void ButtonExtendParticularsListener()
    {

        UITipsWindow.Instance.ShowDialogLoading("loading...");
        // Posts the current user's id and the level id to get_level_details, then shows the
        // decoded XLevelDetailsVo in the level details panel.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_level_details"), (b) =>
         {
             XLevelDetailsVo xLevelDetailsVo = new XLevelDetailsVo();
             MessageData messageData = MessageData.CreateMessage(b);
             messageData.Pakcet2Object(xLevelDetailsVo);
             HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelLevelDetails>().BasePanel.Display(xLevelDetailsVo);
             UITipsWindow.Instance.Shut();
         }, (e) => { UITipsWindow.Instance.ShowDialog(e, true); }, () =>
          {
              MessageData messageData = new MessageData();
              messageData.AddInt(XUserInfoManager.XUserInfo.id);
              messageData.AddInt(xUserLevel.levelId);
              return messageData;
          });
    }
    /// <summary>
    /// 游玩
    /// </summary>
    private void LoadLevel()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        // play_level_before must reply with a leading 0 before the level file at levelUrl is
        // downloaded; any other value shows a failure dialog.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("play_level_before"), b =>
          {
              MessageData messageData = MessageData.CreateMessage(b);
              if (messageData.GetInt() == 0)
              {
                  BerryNetObj.Instance.HttpGetBytes(xUserLevel.levelUrl, (bytes) =>
                   {
                       Debug.Log("用户ID" + xUserLevel.uid);
                       UITipsWindow.Instance.CloseDialogLoading();
                       // Scene bytes, the level record and the Gaming status are handed to
                       // GameCenter before LoadSceneAsync begins loading EditScene.
                       GameCenter.Instance.PutSceneInfo(bytes);
                       GameCenter.Instance.PutPalyerLevel(xUserLevel);
                       GameCenter.Instance.GameStatus = GameStatus.Gaming;
                       GameCenter.Instance.LoadSceneAsync("EditScene");

                   }, (e) =>
                   {
                       UITipsWindow.Instance.ShowDialog(e, true);
                   });
              }
              else
              {
                  UITipsWindow.Instance.ShowDialog("进入关卡失败", true);
              }

          }, (e) =>
          {
              UITipsWindow.Instance.ShowDialog(e, true);
          }, () =>
          {
              // The body is, in order: the current user id, the string "1", then the level id.
              MessageData messageData = new MessageData();
              messageData.AddInt(XUserInfoManager.XUserInfo.id);
              messageData.AddString("1");
              messageData.AddInt(xUserLevel.levelId);
              return messageData;
          });
    }

    private string[] avatars = new string[] { "ui_avatar1", "ui_avatar2", "ui_avatar3", "ui_avatar4", "ui_avatar5", "ui_avatar6" };
}
