/*
 * A persistent singleton that carries level data and results between scenes. Awake sets Instance
 * and keeps the object across loads. Update forwards the Escape key to HWindowManager each frame.
 * LoadSceneAsync stores the target scene name, then opens the Loading scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 游戏中心：在Start场景创建，常驻各场景；保存场景之间传递的数据，切换场景时先进入Loading场景
/// </summary>
public class GameCenter : MonoBehaviour
{
    public static GameCenter Instance;

    public GameStatus GameStatus { get; set; }
    //Loading场景之后要加载的场景
    public string asyLoadSceneName = "";
    //切换场景时保留的物体
    public Dictionary<string, GameObject> dontDestoryObject = new Dictionary<string, GameObject>();
    //要编辑或游玩的关卡
    public EditSceneInfo mEditSceneInfo = new EditSceneInfo();
    public bool lastIsVectory;
    //上一局的输入记录（FrameRecord在InputController.cs中）
    public List<FrameRecord> frameRecords = new List<FrameRecord>();
    //正在编辑或游玩的网络关卡（XUserLevelVo、XLevelDetailsVo在XUIPanelUserInfomation.cs中）
    public XUserLevelVo currentNetlevelItem;
    public XUserLevelVo userLevelVo;
    public XLevelDetailsVo xLevelDetailsVo;
    //从排行榜试玩的关卡
    public RankUserLevel testGameRank;

    void Awake()
    {
        Instance = this;
        // DontDestroyOnLoad keeps this object, and every data field on it, across scene changes.
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        //返回键
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HWindowManager.Instance.Escape();
        }
    }

    public bool HasDontDestoryObject(string key)
    {
        // A destroyed Unity object compares equal to null, so a key whose object was destroyed
        // counts as absent.
        return dontDestoryObject.ContainsKey(key) && dontDestoryObject[key] != null;
    }

    /// <summary>
    /// 经Loading场景异步加载场景
    /// </summary>
    public void LoadSceneAsync(string sceneName)
    {
        // The name is stored before the scene load, so it is already set when the Loading scene
        // starts.
        asyLoadSceneName = sceneName;
        SceneManager.LoadScene(SceneType.Loading);
    }

    /// <summary>
    /// 放入关卡数据（MessageData格式）
    /// </summary>
    public void PutSceneInfo(byte[] bytes)
    {
        // A new EditSceneInfo replaces the old one instead of merging into it, so nothing carries
        // over from the previous level.
        mEditSceneInfo = new EditSceneInfo();
        MessageData.CreateMessage(bytes).Pakcet2Object(mEditSceneInfo);
    }

    public void PutPalyerLevel(XUserLevelVo level)
    {
        userLevelVo = level;
    }

    /// <summary>
    /// 从关卡详情进入的关卡：没有userLevelVo，结算时用关卡详情的ID
    /// </summary>
    public void PutPalyerLevelID(XLevelDetailsVo levelDetails)
    {
        xLevelDetailsVo = levelDetails;
        // userLevelVo is cleared here, but PutPalyerLevel leaves xLevelDetailsVo as it was.
        userLevelVo = null;
    }
}
