/*
 * Shows the details of one shared level, passed in as an XLevelDetailsVo, and lets the viewer act
 * on it. OnPanelCreate wires the buttons and the three-tab toggle. OnPanelDisplay resets the input
 * state, stores the level in xLevelDetailsVo, fills the header and then calls Introduce for the
 * first tab. Each server action (comments, records, publishing, tags, like, collect, entering the
 * level) goes through BerryNetObj.HttpPostBytes with a success callback, an error callback and a
 * body builder, and reads xLevelDetailsVo, so OnPanelDisplay must have run first. The collect,
 * like and tag button texts also serve as the record of what the viewer has already done.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class XUIPanelLevelDetails : UIPanelExtension
{
    /// <summary>
    /// Level tag codes from levelLabel split on commas; index 0 drives the difficulty toggle and
    /// index 1 the type toggle when the tag picker opens.
    /// </summary>
    String[] labels;
    public GameObject tagSelection;
    public UIToggleRoot uIToggleRootDifficulty;
    public UIToggleRoot uIToggleRootType;
    public UIToggleRoot uIToggleRootClassify;
    public Button buttonRetrun;
    public Button buttonConfirm;
    public Button buttonChallenge;
    public Button buttonLabelRetrun;
    public Button buttonLike;
    public Button buttonCollect;
    public Button buttonShare;
    public Button buttonAddTags;
    public GameObject goIntroduce;
    public GameObject goEvaluate;
    public GameObject goRecord;
    string labelString;
    XLevelDetailsVo xLevelDetailsVo;
    XUserLevelVo xUserLevel;


    public UIText uITextLeveName;
    public RawImage imageThumbnail;
    public Image imageUserHead;
    public Image imageUserHeadFrame;
    public UIText iTextUserName;
    public UIText uITextUP;
    public UIText uITextMyTime;
    public UIText uITextLike;
    public UIText uITextPlay;
    public UIText uITextLabelOne;
    public UIText uITextLabelTwo;
    public Text textLikeButton;
    public Text textCollectButton;
    public Text textShareButton;
    public Text textLabelButton;

    public UIText uITextLeveID;
    public UIText uITextLeveDescribe;
    public UIText uITextChallenge;
    public UIText uITextPass;
    public Image imageFirstPassUser;
    public UIText uITextFirstPassUser;
    public UIListView uIListViewEvaluate;

    public InputField inputField;
    public Button buttonPublish;

    public UIListView uIListViewRecord;
    public Image imageUser;
    /// <summary>
    /// Built-in avatar sprite names; the first comma part of a head string is parsed as an index
    /// into this array, so "3,x" picks "ui_avatar4". int.Parse throws for a non-numeric part, and
    /// an index outside 0 to 5 throws on the array.
    /// </summary>
    string[] avatars =new string[] { "ui_avatar1", "ui_avatar2", "ui_avatar3", "ui_avatar4", "ui_avatar5", "ui_avatar6"};
    /// <summary>
    /// Registers the tab callback and every button listener; the level-specific values they use are
    /// read from xLevelDetailsVo when clicked, not captured here.
    /// </summary>
    public override void OnPanelCreate()
    {
        base.OnPanelCreate();
        UIToggleRootClassify();
        buttonRetrun.onClick.AddListener(ButtonRetrunListener);
        buttonConfirm.onClick.AddListener(ButtonConfirmListener);
        buttonChallenge.onClick.AddListener(ButtonChallengeListener);
        buttonLabelRetrun.onClick.AddListener(ButtonLabelRetrunListener);
        buttonLike.onClick.AddListener(ButtonLikeListener);
        buttonCollect.onClick.AddListener(ButtonCollectListener);
        buttonShare.onClick.AddListener(ButtonShareListener);
        buttonAddTags.onClick.AddListener(ButtonAddTagsListener);
        buttonPublish.onClick.AddListener(()=> {
            PublishEvaluate();
        });
    }

    /// <summary>
    /// data must be an XLevelDetailsVo, or the cast throws. State left by an earlier level is reset
    /// first: comment text cleared, publish and tag buttons enabled, input shown and the intro tab
    /// selected. ClassifySwitch(0) runs before xLevelDetailsVo is replaced, which works because the
    /// intro case does not read it.
    /// </summary>
    public override void OnPanelDisplay(object data)
    {
        base.OnPanelDisplay(data);
        inputField.text = "";
        buttonPublish.interactable = true;
        buttonAddTags.interactable = true;
        inputField.gameObject.SetActive(true);
        uIToggleRootClassify.SetToggleIndex(0);
        ClassifySwitch(0);
         xLevelDetailsVo = (XLevelDetailsVo)data;

        // Viewers cannot tag, collect, like or comment on their own level; the non-owner block
        // below is skipped for them, so these buttons stay disabled and the collect, like and tag
        // texts keep whatever they last showed.
        if (xLevelDetailsVo.uid == XUserInfoManager.XUserInfo.id)
        {
            buttonAddTags.interactable = false;
            buttonCollect.interactable = false;
            buttonLike.interactable = false;
            buttonPublish.interactable = false;
        }
      
        //此关卡名
        uITextLeveName.text = xLevelDetailsVo.levelName;
        //加载此关的预览图
        LoadPreviewImage(xLevelDetailsVo.levelUrl);
        //关卡上传者头像
        String[] strHead = xLevelDetailsVo.head.Split(',');
        // The head string is "avatarIndex" or "avatarIndex,frameName"; with no comma there is no
        // second part, so the frame is loaded with an empty name instead of strHead[1]. For
        // "2,frameA" the avatar is ui_avatar3 and the frame frameA.
        if (!Regex.IsMatch(xLevelDetailsVo.head, ","))
        {
            imageUserHeadFrame.sprite = XResourcesUtils.ResourcesImage("");//头像框
        }
        else
        {
            imageUserHeadFrame.sprite = XResourcesUtils.ResourcesImage(strHead[1]);//头像框
        }
        imageUserHead.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(strHead[0])], "Texture/2019/UI/" + avatars[int.Parse(strHead[0])]); //关卡上传者头像
        //设置上传者的昵称
        iTextUserName.text = xLevelDetailsVo.userName;
        //设置上传时间
        uITextUP.text = xLevelDetailsVo.updateTime;
        uITextLike.text = "" + xLevelDetailsVo.levelPraiseNum;
        uITextPlay.text = "" + xLevelDetailsVo.levelChanllengeNum;
        //此关卡标签
        labels = xLevelDetailsVo.levelLabel.Split(',');
        //对应服务器给的类型的数字输出其对应的字符串
        uITextLabelOne.text = XLabelUtils.LabelType(labels[0]);
        uITextLabelTwo.text = XLabelUtils.LabelType(labels[1]);
              
        // Collect, tag and like states come from server flags where any non-zero value means done;
        // ButtonCollectListener later compares the collect text exactly, so these strings must
        // stay the same in both places.
        if (xLevelDetailsVo.uid != XUserInfoManager.XUserInfo.id)
        {
            //收藏
            if (xLevelDetailsVo.isCollect != 0)
            {
                textCollectButton.text = "已收藏";
            }
            else
            {
                textCollectButton.text = "收藏";
            }
            //添加标签
            if (xLevelDetailsVo.isLabel0 != 0)
            {
                buttonAddTags.interactable = false;
                textLabelButton.text = "已添加标签";
            }
            else
            {
                textLabelButton.text = "添加标签";
            }
            //判断是否通关此关卡
            Debug.Log("此关卡是否通过:" + xLevelDetailsVo.isPassed);

            // myTime is formatted by GameUtils.IntToTiemrStr only when the viewer has passed;
            // otherwise a dash placeholder is shown.
            if (xLevelDetailsVo.isPassed != 0)
            {
                Debug.Log("收到的时间:" + xLevelDetailsVo.myTime);
                uITextMyTime.text = GameUtils.IntToTiemrStr(xLevelDetailsVo.myTime);
            }
            else
            {
                uITextMyTime.text = "- -";
            }

            //点赞判断
            Debug.Log(xLevelDetailsVo.isPraise);
            // An existing like disables the button; the else branch re-enables it, because the
            // same panel object can be shown again for another level after an earlier display
            // disabled it.
            if (xLevelDetailsVo.isPraise != 0)
            {
                textLikeButton.text = "已点赞";
                buttonLike.interactable = false;
            }
            else
            {
                buttonLike.interactable = true;
                textLikeButton.text = "点赞";
            }
        }
        // Fills the intro tab last, after the header; ClassifySwitch(0) above already made that
        // tab visible.
        Introduce();
    }
    public override void OnPanelRefersh()
    {
        base.OnPanelRefersh();
    }
    //默认界面简介
    void Introduce()
    {
        //此关卡id号
        uITextLeveID.text = "" + xLevelDetailsVo.levelId;
        //此关卡描述
        uITextLeveDescribe.text = xLevelDetailsVo.Leveldescribe;
        // With no challenges the pass rate would divide by zero, so every stat shows a dash and
        // the first-pass avatar is hidden.
        if (xLevelDetailsVo.levelChanllengeNum == 0)
        {
            uITextChallenge.text = "挑战数： - -";
            uITextPass.text = "过关率： - -";
            uITextFirstPassUser.text = "- -";
            imageFirstPassUser.gameObject.SetActive(false);
        }
        else
        {
            Debug.Log(xLevelDetailsVo.playerVo.username);
            //此关卡挑战数
            uITextChallenge.text = "挑战数： " + xLevelDetailsVo.levelChanllengeNum;
            //过关率(此关卡通关人数/ 挑战此关卡总人数)
            double resultNum = Math.Round(xLevelDetailsVo.levelPassedNum / ((double)xLevelDetailsVo.levelChanllengeNum), 2) * 100;
            // The rate is levelPassedNum / levelChanllengeNum rounded to two decimals before
            // scaling, so 1 pass out of 4 challenges gives 0.25 and is shown as 25 %; any finer
            // precision is lost by the rounding.
            uITextPass.text = "过关率： " + resultNum + " % " ;
            //获取此关卡首次通关玩家
            Debug.Log(xLevelDetailsVo.head);
            // playerVo is the first player to pass; its head string uses the same
            // "avatarIndex,frameName" form as the uploader's.
            String[] HeadString = xLevelDetailsVo.playerVo.head.Split(',');
            Debug.Log("首次通关玩家：" + HeadString[0]);
            // An empty avatar part means there is no first-pass player to show; returning here
            // also leaves the name text and the frame image as they were before.
            if (HeadString[0] == "")
            {
                imageFirstPassUser.gameObject.SetActive(false);
                return;
            }
            else
            {
                imageFirstPassUser.gameObject.SetActive(true);
            }
            imageFirstPassUser.sprite = AssetManager.Instance.LoadSprite(avatars[int.Parse(HeadString[0])], "Texture/2019/UI/" + avatars[int.Parse(HeadString[0])]); //首次通关玩家的头像
            uITextFirstPassUser.text = xLevelDetailsVo.playerVo.username;
            // Same comma rule as for the uploader's frame, applied to the first-pass player's
            // frame in imageUser.
            if (!Regex.IsMatch(xLevelDetailsVo.playerVo.head, ","))
             {
                imageUser.sprite = XResourcesUtils.ResourcesImage("");//头像框
            }
             else
            {
                imageUser.sprite = XResourcesUtils.ResourcesImage(HeadString[1]);//头像框
            }
        }

    }
    /// <summary>
    /// Loads the level's comments: shows a loading dialog, posts the level id and comment type 1,
    /// then rebuilds uIListViewEvaluate from the reply.
    /// </summary>
    void Evaluate()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_level_comments"), (b) =>
        {

            // The list is cleared inside the callback, so a tab switch or a reload after
            // publishing replaces the entries rather than appending to them.
            uIListViewEvaluate.DestroyAllItems();
            List<XLevelCommentVo> packetMessage = new List<XLevelCommentVo>();
            MessageData.CreateMessage(b).Pakcet2Object(packetMessage);
            for (int i = 0; i < packetMessage.Count; i++)
            {
                // A comment by the viewer is tinted gray and locks further commenting for this
                // display. The tint is written to the listItem template before each AddItem and
                // reset to white for other entries.
                if (packetMessage[i].uid == XUserInfoManager.XUserInfo.id)
                {
                    uIListViewEvaluate.listItem.GetComponent<Image>().color = Color.gray;
                    buttonPublish.interactable = false;
                    inputField.gameObject.SetActive(false);
                }
                else
                {
                    uIListViewEvaluate.listItem.GetComponent<Image>().color = Color.white;
                }
                uIListViewEvaluate.AddItem<XEvaluateItem>().SetInfo(packetMessage[i]);
            }
            UITipsWindow.Instance.Shut();

        },

        (e) =>
        {
            // On failure the error text is shown in a dialog and the list keeps its previous
            // items.
            UITipsWindow.Instance.ShowDialog(e, true);
        },
        () =>
        {
            MessageData message = new MessageData();
            message.AddInt(xLevelDetailsVo.levelId);
            //评论类型
            message.AddInt(1);
            return message;
        });
    }
    /// <summary>
    /// Same flow as Evaluate but for the record tab: the request body is the level id alone, and a
    /// matching uid only changes the tint without locking anything.
    /// </summary>
    void Record()
    {

        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_level_records"), (b) =>
        {

            uIListViewRecord.DestroyAllItems();
            List<XLevelRecordVo> packetMessage = new List<XLevelRecordVo>();
            MessageData.CreateMessage(b).Pakcet2Object(packetMessage);
            for (int i = 0; i < packetMessage.Count; i++)
            {
                if (packetMessage[i].uid == XUserInfoManager.XUserInfo.id)
                {
                    uIListViewRecord.listItem.GetComponent<Image>().color = Color.grey;
                }
                else
                {
                    uIListViewRecord.listItem.GetComponent<Image>().color = Color.white;
                }
           
                uIListViewRecord.AddItem<XRecordItem>().Setinfo(packetMessage[i]);
            }
            UITipsWindow.Instance.Shut();

        },

        (e) =>
        {
            UITipsWindow.Instance.ShowDialog(e, true);
        },
        () =>
        {
            return xLevelDetailsVo.levelId;
        });
    }
    /// <summary>
    /// Empty text is rejected locally and no request is sent. On result 0 the comments are reloaded
    /// through Evaluate, which also finds the new own comment and hides the input; any other result
    /// keeps the typed text so it can be sent again.
    /// </summary>
    void PublishEvaluate()
    {
        if(inputField.text == "")
        {
            UITipsWindow.Instance.ShowDialog("你什么都没有写，不能评论",true);
            return;
        }
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("level_comment"), (b) =>
        {
            int result;
            result = MessageData.CreateMessage(b).GetInt();
            Debug.Log(result);
            if(result == 0)
            {
                Evaluate();
                UITipsWindow.Instance.ShowDialog("评论成功", true);
                inputField.text = "";
            }
            else
            {
                UITipsWindow.Instance.ShowDialog("评论失败", true);
            }
        },

        (e) =>
        {
            UITipsWindow.Instance.ShowDialog(e, true);
        },
        () =>
        {
            MessageData message = new MessageData();
            //玩家id
            message.AddInt(XUserInfoManager.XUserInfo.id);
            //关卡id
            message.AddInt(xLevelDetailsVo.levelId);
            //评论内容
            message.AddString(inputField.text);
            return message;
        }); ;
    }
    /// <summary>
    /// Closes the whole details panel through BasePanel.
    /// </summary>
    void ButtonRetrunListener()
    {
        BasePanel.Shut();
    }
    /// <summary>
    /// Sends the tags chosen in the picker, encoded by LabelsNumber, together with the viewer and
    /// level ids. Result 0 marks the level as tagged and disables the add button. Once any reply
    /// arrives the picker closes, whether or not the tagging worked, while a network error leaves
    /// it open.
    /// </summary>
    void ButtonConfirmListener()
    {
        UITipsWindow.Instance.ShowDialogLoading("正在给玩家关卡添加标签");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("add_level_label"), (b) =>
        {
            int result;
            result = MessageData.CreateMessage(b).GetInt();
            Debug.Log(result);
            if(result == 0)
            {
                textLabelButton.text = "已添加标签";
                buttonAddTags.interactable = false;
                UITipsWindow.Instance.ShowDialog("添加标签成功", true);
            }
            else
            {
                UITipsWindow.Instance.ShowDialog("添加标签失败", true);
            }
            UITipsWindow.Instance.Shut();
            tagSelection.SetActive(false);
        },

        (e) =>
        {
            UITipsWindow.Instance.ShowDialog("添加标签失败", true);
        },
        () =>
        {
            MessageData message = new MessageData();
            message.AddInt(XUserInfoManager.XUserInfo.id);
            message.AddInt(xLevelDetailsVo.levelId);
            message.AddString(LabelsNumber());
           
            return message;
        }); ;
    }
    void ButtonChallengeListener()
    {
        LoadLevel();
    }
    void ButtonLabelRetrunListener()
    {
        tagSelection.SetActive(false);
    }
    /// <summary>
    /// Posts the viewer and level ids; result 0 sets the liked text and disables the button, the
    /// same state OnPanelDisplay sets when isPraise is non-zero.
    /// </summary>
    void ButtonLikeListener()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("player_thumbs_up"), (b) =>
        {
            int result;
            result = MessageData.CreateMessage(b).GetInt();
            if (result == 0)
            {
                textLikeButton.text = "已点赞";
                buttonLike.interactable = false;
            }
            else
            {
                UITipsWindow.Instance.ShowDialog("点赞失败", true);
            }
            UITipsWindow.Instance.Shut();
        },

        (e) =>
        {
            UITipsWindow.Instance.ShowDialog(e, true);
        },
        () =>
        {
            MessageData message = new MessageData();
            message.AddInt(XUserInfoManager.XUserInfo.id);
            message.AddInt(xLevelDetailsVo.levelId);
            return message;
        }); ;
    }
    /// <summary>
    /// The button text holds the collect state: "收藏" sends collect_level, "已收藏" sends
    /// cancel_collect_level, and any other text does nothing. Each reply flips the text only if it
    /// still holds the value that started the request; otherwise the reply is reported as a
    /// failure.
    /// </summary>
    void ButtonCollectListener()
    {
        if(textCollectButton.text == "收藏")
        {
            UITipsWindow.Instance.ShowDialogLoading("正在收藏关卡");
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("collect_level"), (b) =>
            {
                int result;
                result = MessageData.CreateMessage(b).GetInt();
                if (result == 0)
                {
                    if (textCollectButton.text == "收藏")
                    {
                        textCollectButton.text = "已收藏";
                    }
                    else
                    {
                        UITipsWindow.Instance.ShowDialog("收藏失败", true);
                    }
                }
                else
                {
                    UITipsWindow.Instance.ShowDialog("收藏失败", true);
                }
                UITipsWindow.Instance.Shut();
            },

            (e) =>
            {
                UITipsWindow.Instance.ShowDialog(e, true);
            },
            () =>
            {
                MessageData message = new MessageData();
                message.AddInt(XUserInfoManager.XUserInfo.id);
                message.AddInt(xLevelDetailsVo.levelId);
                return message;
            });
        }
        else if(textCollectButton.text == "已收藏")
        {
            UITipsWindow.Instance.ShowDialogLoading("正在取消收藏关卡");
            BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("cancel_collect_level"), (b) =>
            {
                int result;
                result = MessageData.CreateMessage(b).GetInt();
                if (result == 0)
                {
                    if (textCollectButton.text == "已收藏")
                    {
                        textCollectButton.text = "收藏";
                    }
                    else
                    {
                        UITipsWindow.Instance.ShowDialog("取消收藏失败", true);
                    }
                }
                else
                {
                    UITipsWindow.Instance.ShowDialog("取消收藏失败", true);
                }
                UITipsWindow.Instance.Shut();
            },

            (e) =>
            {
                UITipsWindow.Instance.ShowDialog(e, true);
            },
            () =>
            {
                MessageData message = new MessageData();
                message.AddInt(XUserInfoManager.XUserInfo.id);
                message.AddInt(xLevelDetailsVo.levelId);
                return message;
            });
        }
       
    }
    void ButtonShareListener()
    {
    }
    /// <summary>
    /// Opens the tag picker preset to the level's current tags by subtracting the base codes:
    /// labels "1002,1005" select difficulty index 1 and type index 1.
    /// </summary>
    void ButtonAddTagsListener()
    {
        tagSelection.SetActive(true);
        uIToggleRootDifficulty.SetToggleIndex(int.Parse(labels[0]) - 1001);
        uIToggleRootType.SetToggleIndex(int.Parse(labels[1]) - 1004);
    }
    /// <summary>
    /// Inverse of the offsets in ButtonAddTagsListener: difficulty index 0 and type index 2 give
    /// "1001,1006".
    /// </summary>
    string LabelsNumber()
    {
        string number0;
        string Number1;
        number0 = ((uIToggleRootDifficulty.GetSelectIndex() + 1001)).ToString();
        Number1 = ((uIToggleRootType.GetSelectIndex() + 1004)).ToString();
        return number0 + "," + Number1;
    }
    /// <summary>
    /// Routes every tab change of uIToggleRootClassify to ClassifySwitch.
    /// </summary>
    void UIToggleRootClassify()
    {
        uIToggleRootClassify.SetToggleSelect((index) =>
        {
            ClassifySwitch(index);
        });
    }
    /// <summary>
    /// Hides all three tab bodies, then shows the one for index 0 (intro), 1 (comments) or 2
    /// (records); any other index leaves all hidden. The comment and record tabs fetch from the
    /// server each time they are chosen, while the intro reuses what Introduce filled in.
    /// </summary>
    void ClassifySwitch(int index)
    {
        goIntroduce.SetActive(false);
        goEvaluate.SetActive(false);
        goRecord.SetActive(false);
        switch (index)
        {
            case 0:
                goIntroduce.SetActive(true);
                break;
            //看到的评论
            case 1:
                goEvaluate.SetActive(true);
                Evaluate();
                break;
            case 2:
                goRecord.SetActive(true);
                Record();
                break;
        }
    }
    /// <summary>
    /// 载入等级
    /// </summary>
    void LoadLevel()
    {
        // Asks play_level_before for entry with the viewer id, the string "1" and the level id;
        // only result 0 goes on to download the level file from levelUrl. The downloaded bytes and
        // this level object go to GameCenter, and the status is set to Gaming before EditScene is
        // loaded.
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("play_level_before"), (b) =>
        {
            if (MessageData.CreateMessage(b).GetInt() == 0)
            {
                BerryNetObj.Instance.HttpGetBytes(xLevelDetailsVo.levelUrl, (bytes) =>
                {
                    Debug.Log("用户ID" + xLevelDetailsVo.uid);
                    UITipsWindow.Instance.CloseDialogLoading();
                    GameCenter.Instance.PutSceneInfo(bytes);
                    GameCenter.Instance.PutPalyerLevelID(xLevelDetailsVo);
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
        },
            (e) =>
            {
                UITipsWindow.Instance.ShowDialog(e, true);
            },
            () =>
            {
                MessageData message = new MessageData();
                message.AddInt(XUserInfoManager.XUserInfo.id);
               // XUIPanelLevelFinish sends XMainScenes.Instance.number in this slot and treats "1"
               // as the Gaming case, matching the status set on success here.
               message.AddString("1");
              message.AddInt(xLevelDetailsVo.levelId);
                return message;
            });

    }
    /// <summary>
    /// 载入地图预览图
    /// </summary>
    /// <param name="url"></param>
    public void LoadPreviewImage(string url)
    {
        // The preview is stored inside the level file: the bytes are unpacked into an
        // EditSceneInfo and the extra data under key 1 is decoded as an image. Texture2D.LoadImage
        // resizes the texture to fit the image, so 75 by 50 is only the starting size. A download
        // error leaves the thumbnail unchanged.
        BerryNetObj.Instance.HttpGetBytes(url, (b) =>
        {


            EditSceneInfo info = new EditSceneInfo();

            MessageData.CreateMessage(b).Pakcet2Object(info);
            //默认是1
            byte[] dataPreview = info.GetExtraSceneData(1).bytes.ToArray();
            Texture2D tempTexture = new Texture2D(75,50, TextureFormat.RGB24, false);
            tempTexture.LoadImage(dataPreview);

            imageThumbnail.texture = tempTexture;

        }, (e) =>
        {
        });
    }
}
