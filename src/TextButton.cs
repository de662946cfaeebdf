/*
 * While a pointer is held on this element, moves the assigned panel to the element's position and
 * shows it; releasing hides it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 按住时在旁边显示说明面板，松开隐藏
/// </summary>
public class TextButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public RectTransform rect;//说明面板

    public void OnPointerDown(PointerEventData eventData)
    {
        rect.position = transform.position;
        rect.gameObject.SetActive(true);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        rect.gameObject.SetActive(false);
    }
}
