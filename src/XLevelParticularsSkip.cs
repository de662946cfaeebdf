/*
 * Singleton that survives scene loads and opens a level's details. DontDestroyWindow stores the
 * level and schedules DataRequest through a coroutine. DataRequest posts the user id and level id
 * to "get_level_details", unpacks the reply into an XLevelDetailsVo and displays it in the
 * level-details panel of "Canvas_newMain".
 */
using UnityEngine;

/// <summary>
/// 跳转到关卡详情
/// </summary>
public class XLevelParticularsSkip : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so a second instance overwrites it.
    /// </summary>
    public static XLevelParticularsSkip Instance;

    private XUserLevelVo xUserLevelVo;

    private XLevelDetailsVo xLevelDetailsVo;

    private void Awake()
    {
        Instance = this;
    }

    public void Start()
    {
        // DontDestroyOnLoad only keeps root objects, so this component must be on a root
        // GameObject.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// 记录关卡并在下一帧请求关卡详情
    /// </summary>
    /// <param name="xUserLevelVo">关卡信息</param>
    public void DontDestroyWindow(XUserLevelVo xUserLevelVo)
    {
        this.xUserLevelVo = xUserLevelVo;
        Debug.Log(xUserLevelVo.levelId + "--------------" + xUserLevelVo.uid);
        // The coroutine runs on this component, so its GameObject must be active for the request
        // to be sent.
        StartCoroutine(HTimer.FrameNext(() =>
        {
            DataRequest();
        }));
    }

    /// <summary>
    /// 请求关卡详情
    /// </summary>
    public void DataRequest()
    {
        UITipsWindow.Instance.ShowDialogLoading("loading...");
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("get_level_details"), (b) =>
        {
            XLevelDetailsVo levelDetailsVo = new XLevelDetailsVo();
            // The reply bytes are unpacked directly into the new details object before it is
            // displayed.
            MessageData.CreateMessage(b).Pakcet2Object(levelDetailsVo);
            HWindowManager.Instance.GetWindow("Canvas_newMain").GetChildPanelExtension<XUIPanelLevelDetails>().BasePanel.Display(levelDetailsVo);
            UITipsWindow.Instance.Shut();
        }, e =>
        {
            UITipsWindow.Instance.ShowDialog(e, true);
        }, () =>
        {
            MessageData messageData = new MessageData();
            messageData.AddInt(XUserInfoManager.XUserInfo.id);
            // xUserLevelVo is set by DontDestroyWindow, so calling DataRequest before it throws
            // when reading levelId.
            messageData.AddInt(xUserLevelVo.levelId);
            return messageData;
        });
    }
}
