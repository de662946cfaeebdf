/*
 * Tracks whether the pointer is over this area: isTouchEnter is set on enter and cleared on exit
 * and whenever the object is enabled. Entering while a block is selected only writes a log line,
 * and the end-drag and pointer-up handlers do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIDeleteArea : MonoBehaviour,IEndDragHandler, IEventSystemHandler,IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler
{
    public bool isTouchEnter = false;

    public void OnEndDrag(PointerEventData eventData)
    {
        
    }

    private void OnEnable() {
        // Reset on enable so that a true value left from before the object was disabled does not
        // carry over.
        isTouchEnter = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        
        isTouchEnter = true;
        if(GraphBlockController.Instance.currentSelectBlock != null){
            Debug.Log("-------------------");
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isTouchEnter = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }

    
}
