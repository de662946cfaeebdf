/*
 * Flies a new blank Image from the canvas's position to a target RectTransform, then destroys it.
 * A lazily created singleton runs the coroutine, and HTimer.InTimingPa drives each step and then
 * the finish callback.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 界面特效：拾取物品时，一个图标从屏幕中央飞到界面上的目标处后消失
/// </summary>
public class UIEffectManager : MonoBehaviour
{
    private static UIEffectManager instance;
    public float moveTime = 0.5f;

    public static UIEffectManager Instacne
    {
        get
        {
            if (instance == null)
            {
                // Created on first access when none exists; it is not marked DontDestroyOnLoad.
                instance = new GameObject("UIEffectManager").AddComponent<UIEffectManager>();
            }
            return instance;
        }
    }

    public void MoveEffect(RectTransform target)
    {
        Transform canvas = target.GetComponentInParent<Canvas>().transform;
        GameObject effect = new GameObject("MoveEffect", typeof(RectTransform));
        effect.AddComponent<Image>();
        effect.transform.SetParent(canvas, false);
        Vector3 start = canvas.position;
        StartCoroutine(HTimer.InTimingPa(moveTime, t =>
        {
            // The start point is fixed, but target.position is read every step, so a moving target
            // is followed.
            effect.transform.position = Vector3.Lerp(start, target.position, t / moveTime);
        }, () =>
        {
            Destroy(effect);
        }));
    }
}
