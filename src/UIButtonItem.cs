/*
 * Passes drag events on a UI item on to the ScrollRect found among its parents, so a list can
 * still scroll when a drag starts on the item. Each drag method then calls a virtual hook that
 * subclasses override.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIButtonItem : MonoBehaviour {
    protected virtual void PointerDown() { }
    protected virtual void PointerUp() { }
    protected virtual void PointerExit() { }
    protected virtual void PointerEnter() { }
    protected virtual void PointerDrag() { }
    protected virtual void PointerBeginDrag() { }
    protected virtual void PointerEndDrag() { }

    private ScrollRect scrollrect;
    void Start() {
        // Found once here, and used by every drag method, so Start must run before any drag is
        // forwarded.
        scrollrect = GetComponentInParent<ScrollRect>();
    }

    void Update() {

    }

    #region 滚动
    public void OnDrag(PointerEventData eventData) {
        Debug.Log("---------------");
        scrollrect.OnDrag(eventData);
        PointerDrag();
    }
    public void OnEndDrag(PointerEventData eventData) {
        scrollrect.OnEndDrag(eventData);
        PointerEndDrag();
    }
    public void OnBeginDrag(PointerEventData eventData) {
        scrollrect.OnBeginDrag(eventData);
        PointerBeginDrag();
    }
    #endregion
}
