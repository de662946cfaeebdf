// Engine stand-in: UnityEngine.UI's ScrollRect (content moved by dragging, gliding on after the drag and slowing
// down, or set by normalized position; onValueChanged when it moved) and the layout groups' settings.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField]
        private RectTransform m_Content;
        [SerializeField]
        private RectTransform m_Viewport;
        [SerializeField]
        private bool m_Horizontal = true;
        [SerializeField]
        private bool m_Vertical = true;
        [SerializeField]
        private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        private Vector2 lastPosition;
        private Vector2 lastHidden;
        private bool dragging;

        /// <summary>The content's gliding speed (units a second) after a drag; it slows down each frame.</summary>
        public Vector2 velocity { get; set; }

        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        /// <summary>How far the content reaches past the view; the content is laid from the view's top left.</summary>
        private Vector2 Hidden()
        {
            RectTransform view = m_Viewport != null ? m_Viewport : (RectTransform)transform;
            return m_Content == null ? Vector2.zero : new Vector2(Math.Max(0f, m_Content.sizeDelta.x - view.sizeDelta.x), Math.Max(0f, m_Content.sizeDelta.y - view.sizeDelta.y));
        }

        /// <summary>0 at the left, 1 at the right end.</summary>
        public float horizontalNormalizedPosition
        {
            get { float h = Hidden().x; return h <= 0f ? 0f : Mathf.Clamp01(-m_Content.anchoredPosition.x / h); }
            set
            {
                if (Hidden().x > 0f)
                {
                    m_Content.anchoredPosition = new Vector2(-Mathf.Clamp01(value) * Hidden().x, m_Content.anchoredPosition.y);
                }
            }
        }

        /// <summary>1 at the top, 0 at the bottom end.</summary>
        public float verticalNormalizedPosition
        {
            get { float h = Hidden().y; return h <= 0f ? 0f : Mathf.Clamp01(1f - m_Content.anchoredPosition.y / h); }
            set
            {
                if (Hidden().y > 0f)
                {
                    m_Content.anchoredPosition = new Vector2(m_Content.anchoredPosition.x, (1f - Mathf.Clamp01(value)) * Hidden().y);
                }
            }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            // Drags start on any button here, while Unity's ScrollRect reacts only to the left
            // one.
            dragging = true;
            velocity = Vector2.zero;
        }

        /// <summary>Moves the content with the pointer along the allowed axes, kept inside its bounds.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (m_Content != null && IsActive())
            {
                Vector2 moved = MoveBy(eventData.delta);
                velocity = Time.unscaledDeltaTime > 0f ? moved / Time.unscaledDeltaTime : Vector2.zero;
            }
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            dragging = false;
        }

        private Vector2 MoveBy(Vector2 delta)
        {
            Vector2 from = m_Content.anchoredPosition, p = from + new Vector2(m_Horizontal ? delta.x : 0f, m_Vertical ? delta.y : 0f), hidden = Hidden();
            // Content is always held inside its bounds, as with Unity's Clamped movement type;
            // Unity's default Elastic lets it stretch past an end and spring back.
            m_Content.anchoredPosition = new Vector2(Mathf.Clamp(p.x, -hidden.x, 0f), Mathf.Clamp(p.y, 0f, hidden.y));
            return m_Content.anchoredPosition - from;
        }

        protected virtual void LateUpdate()
        {
            if (m_Content != null && !dragging && velocity != Vector2.zero)
            {
                Vector2 moved = MoveBy(velocity * Time.unscaledDeltaTime);
                // The slowdown is fixed at Unity's default deceleration rate 0.135, which Unity
                // lets one change: 500 units a second over a 0.1 s frame drops to about 409.
                velocity = moved == Vector2.zero || velocity.magnitude < 1f ? Vector2.zero : velocity * (float)Math.Pow(0.135, Time.unscaledDeltaTime);
            }
            if (m_Content == null || (m_Content.anchoredPosition == lastPosition && Hidden() == lastHidden))
            {
                return;
            }
            lastPosition = m_Content.anchoredPosition;
            lastHidden = Hidden();
            m_OnValueChanged.Invoke(normalizedPosition);
        }
    }

    /// <summary>
    /// No layout is done: children stay where they are, unlike Unity's groups, which arrange them.
    /// </summary>
    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField]
        private float m_Spacing;

        public float spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        [SerializeField]
        private Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField]
        private Vector2 m_Spacing;

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; }
        }

        public Vector2 spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }
    }
}
