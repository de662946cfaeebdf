/*
 * Lazily creates a holder for main-scene state that DontDestroyOnLoad keeps across scene loads.
 */
using UnityEngine;

/// <summary>
/// 主场景的状态，切换场景后保留：是否新玩家（还没通过官方关卡，显示新手引导），是否弹出活动页，
/// 从哪个模式进入关卡（"0"冒险，"1"玩家关卡）和冒险关卡的位置
/// </summary>
public class XMainScenes : MonoBehaviour
{
    private static XMainScenes instance;

    public bool isNewUser;
    public bool show = true;
    public string number = "0";
    public int locationNumber;

    public static XMainScenes Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("XMainScenes");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<XMainScenes>();
                // Computed once at creation; with no user info yet it is false and is not
                // recomputed.
                instance.isNewUser = XUserInfoManager.XUserInfo != null && XUserInfoManager.XUserInfo.officialNum == 0;
            }
            return instance;
        }
    }
}
