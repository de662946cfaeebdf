// Stand-in for YZADHandler, the publisher's SDK wrapper whose WXLogin signs the player in through WeChat. WeChat is
// not here: WXLogin tells the player that sign-in is unavailable, in a toast over the game that goes after 3 seconds.
using UnityEngine;
using UnityEngine.UI;

public static class YZADHandler
{
    public static void WXLogin()
    {
        var toast = new GameObject("WXLoginToast", typeof(RectTransform));
        toast.AddComponent<Canvas>();
        toast.AddComponent<Text>().text = "微信登录暂不可用";
        Object.Destroy(toast, 3f);
    }
}
