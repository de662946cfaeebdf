// Engine stand-in: UnityEngine.Canvas and CanvasGroup. A disabled Canvas draws nothing and takes no pointer; a
// CanvasGroup fades (alpha), lets the pointer through (blocksRaycasts) and locks its widgets (interactable).
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField]
        private int m_SortingOrder;

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField]
        private float m_Alpha = 1f;
        [SerializeField]
        private bool m_Interactable = true;
        [SerializeField]
        private bool m_BlocksRaycasts = true;
        /// <summary>
        /// Unity exposes this as ignoreParentGroups; this stub has no property for it, so only
        /// serialized data sets it.
        /// </summary>
        [SerializeField]
        private bool m_IgnoreParentGroups;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public bool blocksRaycasts
        {
            get { return m_BlocksRaycasts; }
            set { m_BlocksRaycasts = value; }
        }

        /// <summary>Stand-in only: whether the enabled groups from the object up (to one ignoring its parents) all allow a property.</summary>
        public static bool Allow(GameObject go, System.Func<CanvasGroup, bool> allows)
        {
            for (Transform t = go.transform; !ReferenceEquals(t, null); t = t.parent)
            {
                foreach (CanvasGroup group in t.gameObject.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !allows(group))
                    {
                        return false;
                    }
                    if (group.enabled && group.m_IgnoreParentGroups)
                    {
                        return true;
                    }
                }
            }
            return true;
        }
    }
}
