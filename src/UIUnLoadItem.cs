/*
 * Row for one locally saved level in the edit panel. SetInfo fills the name, date, upload button
 * and a preview image from the saved scene. The buttons open the level in the editor, remove it
 * from the list, or upload it to the server. Uploading prices the level by its set_jiangchi meta
 * value through ChartManager.JiangchiMap, asks for confirmation, checks the user's gold and posts
 * to upload_level; on success it marks the map through ChangeMapListUpLoad and removes the row.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIUnLoadItem : MonoBehaviour
{
    public RawImage imageCapture;
    public Text levelNameText;
    public Text dateText;
    public Button buttonEdit;
    public Button buttonUpLoad;
    public Button buttonRemove;

    private SceneMapList sceneMaplist;

    void Start()
    {
        buttonEdit.onClick.AddListener(OnEditClick);
        buttonUpLoad.onClick.AddListener(OnUpLoadClick);
        buttonRemove.onClick.AddListener(OnRemoveClick);
    }

    void Update()
    {

    }

    public void SetInfo(SceneMapList mapList)
    {
        sceneMaplist = mapList;
        // An empty mapName falls back to mapID, so every row shows some label.
        levelNameText.text = mapList.mapName == "" ? mapList.mapID : mapList.mapName;
        dateText.text = mapList.mapDate;
        buttonUpLoad.gameObject.SetActive(mapList.isUpLoad);
        //读取上传图片信息
        byte[] pngBytes=ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetExtraSceneData(1).bytes.ToArray();
        //根据图片数据加载图片
        Texture2D texture = new Texture2D(75, 50, TextureFormat.RGB24, false);
        // LoadImage resizes the texture to the decoded image, so 75x50 is only a starting size.
        texture.LoadImage(pngBytes);
        imageCapture.texture = texture;
    }

    //编辑关卡
    void OnEditClick()
    {
        if (sceneMaplist != null)
        {
            // The Edit status also decides UIEditSetWindow's exit behavior: any status other than
            // Test, Story or Gaming returns to the editor.
            GameCenter.Instance.GameStatus=GameStatus.Edit;
            ChartManager.selectEditMap = sceneMaplist.mapID;
            GameCenter.Instance.LoadSceneAsync("EditScene");
        }
    }

    //删除关卡
    void OnRemoveClick()
    {
        UITipsWindow.Instance.ShowDialog("是否删除 "+sceneMaplist.mapName+" 这个关卡？", () =>
        {
            // Removal uses ChangeMapListUpLoad, the same call a successful upload makes, then
            // drops this row from the edit panel.
            ChartManager.Instance.ChangeMapListUpLoad(sceneMaplist.mapID);
            HWindowManager.Instance.GetWindow("Canvas_Main").GetChildPanelExtension<UIPanelEdit>().RemoveUnLoadItem(gameObject);
        },()=> {
            
        });
    }

    //上传关卡
    void OnUpLoadClick()
    {
        if (sceneMaplist != null)
        {
            Debug.Log("+++++++++++++++++++++++++++++++" + sceneMaplist.mapID);
            UpLoadLevle uploadLevel = new UpLoadLevle();
            uploadLevel.LName = sceneMaplist.mapName;
            uploadLevel.LUUID = sceneMaplist.mapID;
            uploadLevel.uid = UserInfoManager.userinfo.id;
            uploadLevel.UserName = UserInfoManager.userinfo.username;
            uploadLevel.mapbytes =  ChartManager.Instance.ReadSceneOfBytes(sceneMaplist.mapID).ToList();
            //读取奖池大小设置
            string jiangchi=ChartManager.Instance.ReadScene(sceneMaplist.mapID).GetMetaValue("set_jiangchi");    
            // The cost is the scene's set_jiangchi meta value looked up in JiangchiMap; the same
            // number is shown in the prompt and compared with the user's gold.
            uploadLevel.jackpot =ChartManager.JiangchiMap[jiangchi];
            UITipsWindow.Instance.ShowDialog("花费" + ChartManager.JiangchiMap[jiangchi] + "金币上传关卡?", () =>
            {
                // Gold is checked only after the user confirms; with too little gold nothing is
                // sent.
                if (UserInfoManager.userinfo.gold < uploadLevel.jackpot)
                {
                    UITipsWindow.Instance.ShowDialog("金币不足！", () => { });
                    return;
                }
                
                #region 发送到服务器
                    UITipsWindow.Instance.ShowDialogLoading("正在上传请稍后");
                    BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("upload_level"),bytes =>
                    {
                        MessageData messageData = MessageData.CreateMessage(bytes);
                        string status = messageData.GetString();
                        // Status strings 2102 and 2101 each end in a failure dialog and leave the
                        // row unchanged; any other string counts as success.
                        if (status == "2102")
                        {
                            UITipsWindow.Instance.ShowDialog("关卡上传失败",true);
                            return;
                        }
                        if (status == "2101")
                        {
                            UITipsWindow.Instance.ShowDialog("关卡上传失败，此关卡已存在！",true);
                            return;
                        }
                        UITipsWindow.Instance.ShowDialog(ChartManager.Instance.GetTextInfoByID("300403").content,true);
                        ChartManager.Instance.ChangeMapListUpLoad(uploadLevel.LUUID);
                        buttonUpLoad.gameObject.SetActive(false);
                        HWindowManager.Instance.GetWindow("Canvas_Main").GetChildPanelExtension<UIPanelEdit>().RemoveUnLoadItem(gameObject);

                        
                    }, error =>
                    {
                        UITipsWindow.Instance.ShowDialog(error, () => {
                            UITipsWindow.Instance.Shut();
                        });
                    }, () =>
                    {
                        Debug.Log(uploadLevel.LName + "-" + uploadLevel.LUUID + "-" +uploadLevel.uid+ "-" + uploadLevel.UserName + "-" + uploadLevel.jackpot+"-"+ uploadLevel.mapbytes.Count);
                        // The request body is the UpLoadLevle object itself, built before the
                        // confirmation dialog.
                        return uploadLevel;
                    });
                #endregion
            }, () => { }, TipWindowType.Dialog, "提示");
        }
    }

}
