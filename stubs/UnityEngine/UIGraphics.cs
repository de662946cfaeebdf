// Engine stand-in: UnityEngine.UI's graphics (Graphic, Text, Image, RawImage) and the GraphicRaycaster that
// finds the raycast targets under a screen point. Nothing draws: each keeps what it would show.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;
        [SerializeField]
        private Material m_Material;
        [SerializeField]
        private bool m_RaycastTarget = true;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual Material material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        public bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        public Canvas canvas
        {
            get { return GetComponentInParent<Canvas>(); }
        }

        /// <summary>Blank art carries no pixel size, so the size stays as laid out.</summary>
        public virtual void SetNativeSize()
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField]
        protected string m_Text = "";
        [SerializeField]
        private TextAnchor m_Alignment;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; }
        }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField]
        private Sprite m_Sprite;
        [SerializeField]
        private float m_FillAmount = 1f;
        [System.NonSerialized]
        private Sprite m_OverrideSprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        /// <summary>The sprite shown in place of sprite while set (null goes back to sprite).</summary>
        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; }
            set { m_OverrideSprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField]
        private Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }
    }

    /// <summary>Finds the raycast targets of its Canvas under a screen point (the canvas drawn in screen pixels).</summary>
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null || !canvas.enabled)
            {
                return;
            }
            int order = 0;
            foreach (Graphic graphic in GetComponentsInChildren<Graphic>())
            {
                order++;
                // The hit rests only on the rectangle and CanvasGroups here; Unity also asks the
                // graphic's own Raycast, so masks and raycast filters can reject a point.
                if (graphic.enabled && graphic.raycastTarget && graphic.canvas == canvas && Contains(graphic.rectTransform, eventData.position)
                    && CanvasGroup.Allow(graphic.gameObject, g => g.blocksRaycasts))
                {
                    // Only gameObject and depth are set, unlike Unity, which also fills module,
                    // distance and screenPosition; depth counts hierarchy order, so the third
                    // graphic on sortingOrder 2 gets 200003.
                    resultAppendList.Add(new RaycastResult { gameObject = graphic.gameObject, depth = canvas.sortingOrder * 100000 + order });
                }
            }
        }

        private static bool Contains(RectTransform rt, Vector2 point)
        {
            Rect r = rt.rect;
            Vector3 min = rt.TransformPoint(new Vector3(r.xMin, r.yMin, 0f)), max = rt.TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
            return new Rect(min.x, min.y, max.x - min.x, max.y - min.y).Contains(point);
        }
    }
}
