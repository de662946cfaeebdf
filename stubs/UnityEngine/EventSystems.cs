// Engine stand-in: UnityEngine.EventSystems (the pointer handler interfaces, the event data, UIBehaviour and the
// EventSystem that keeps the selected object and answers whether the pointer is over the UI).
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public int pointerId { get; set; } = -1;
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 delta { get; set; }
        public InputButton button { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public int depth;
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        protected override void OnEnable()
        {
            current = this;
        }

        protected override void OnDisable()
        {
            // Disabling the current system leaves current null here. Unity keeps a list of enabled
            // event systems, so another enabled one would then become current.
            if (current == this)
            {
                current = null;
            }
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (selected == currentSelectedGameObject)
            {
                return;
            }
            GameObject old = currentSelectedGameObject;
            // The new selection is stored before OnDeselect runs, so deselect handlers already see
            // the new object. Unity still shows the old one until deselection ends, and it reaches
            // only enabled components.
            currentSelectedGameObject = selected;
            if (old != null)
            {
                foreach (IDeselectHandler h in old.GetComponents<IDeselectHandler>())
                {
                    h.OnDeselect(pointer);
                }
            }
            if (selected != null)
            {
                foreach (ISelectHandler h in selected.GetComponents<ISelectHandler>())
                {
                    h.OnSelect(pointer);
                }
            }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        /// <summary>Every raycast target under the pointer, from the raycasters of the enabled canvases, topmost first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (BaseRaycaster raycaster in FindObjectsOfType<BaseRaycaster>())
            {
                raycaster.Raycast(eventData, raycastResults);
            }
            raycastResults.Sort((a, b) => b.depth.CompareTo(a.depth));
        }

        public bool IsPointerOverGameObject()
        {
            return IsPointerOverGameObject(-1);
        }

        /// <summary>Whether the mouse (-1) or the touch with that finger id is over a raycast target of the UI.</summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            // A fresh raycast runs at the live pointer position. Unity instead asks its input
            // module about the pointer data it kept from the last processed event. An id with no
            // matching touch falls back to the mouse.
            Vector2 position = Input.mousePosition;
            foreach (Touch touch in Input.touches)
            {
                if (touch.fingerId == pointerId)
                {
                    position = touch.position;
                }
            }
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { pointerId = pointerId, position = position }, results);
            return results.Count > 0;
        }
    }
}
