using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 游戏中心：在Start场景创建，常驻各场景；保存场景之间传递的数据，切换场景时先进入Loading场景
/// </summary>
public partial class GameCenter : MonoBehaviour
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

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public bool HasDontDestoryObject(string key)
    {
        return dontDestoryObject.ContainsKey(key) && dontDestoryObject[key] != null;
    }

    /// <summary>
    /// 经Loading场景异步加载场景
    /// </summary>
    public void LoadSceneAsync(string sceneName)
    {
        asyLoadSceneName = sceneName;
        SceneManager.LoadScene(SceneType.Loading);
    }

    /// <summary>
    /// 放入关卡数据（MessageData格式）
    /// </summary>
    public void PutSceneInfo(byte[] bytes)
    {
        mEditSceneInfo = new EditSceneInfo();
        MessageData.CreateMessage(bytes).Pakcet2Object(mEditSceneInfo);
    }
}
