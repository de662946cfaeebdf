/*
 * Shows one tip line on a singleton set in Awake and hides it showTime seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏中的提示：显示一条提示文字，几秒后隐藏
/// </summary>
public class UserGuide : MonoBehaviour
{
    public static UserGuide instance;

    public GameObject tipsRoot;
    public Text text_tips;
    public float showTime = 2f;

    private Coroutine hideCoroutine;

    void Awake()
    {
        instance = this;
        tipsRoot.SetActive(false);
    }

    public void ShowTips(string tips)
    {
        text_tips.text = tips;
        tipsRoot.SetActive(true);
        // Stopping the old timer gives each new tip its full showTime.
        if (hideCoroutine != null)
        {
            StopCoroutine(hideCoroutine);
        }
        hideCoroutine = StartCoroutine(HTimer.Timing(showTime, () =>
        {
            tipsRoot.SetActive(false);
        }));
    }
}
