// Engine stand-in: UnityEngine.Collider2D, BoxCollider2D, CircleCollider2D, PhysicsMaterial2D and AreaEffector2D.
// Shapes are axis-aligned: a box takes the bounding box of its rotated corners, a circle its centre and radius.
namespace UnityEngine
{
    public class PhysicsMaterial2D : Object
    {
        public float friction { get; set; } = 0.4f;
        public float bounciness { get; set; }
    }

    public abstract class Collider2D : Behaviour
    {
        [SerializeField]
        private bool m_IsTrigger;
        [SerializeField]
        private Vector2 m_Offset;
        [SerializeField]
        private PhysicsMaterial2D m_Material;
        [SerializeField]
        private bool m_UsedByEffector;

        protected Collider2D()
        {
            Physics2D.Register(this);
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        public Vector2 offset
        {
            get { return m_Offset; }
            set { m_Offset = value; }
        }

        public PhysicsMaterial2D sharedMaterial
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        /// <summary>Whether an effector on the same object acts through this collider.</summary>
        public bool usedByEffector
        {
            get { return m_UsedByEffector; }
            set { m_UsedByEffector = value; }
        }

        internal bool Live
        {
            get { return !destroyed && enabled && gameObjectValue != null && gameObjectValue.activeInHierarchy; }
        }

        /// <summary>The body this collider moves with: a Rigidbody2D on its object or the nearest parent.</summary>
        internal Rigidbody2D Body
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        /// <summary>The world-space bounding box.</summary>
        internal abstract Box2 WorldBox();

        /// <summary>Whether a world point lies inside the shape.</summary>
        internal virtual bool Contains(Vector2 point)
        {
            // This bounding-box test lets a rotated BoxCollider2D count points in the empty
            // corners around its turned shape, where Unity's Collider2D.OverlapPoint checks the
            // rotated box itself and reports them outside.
            return WorldBox().Contains(point);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField]
        private Vector2 m_Size = Vector2.one;

        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override Box2 WorldBox()
        {
            Transform t = transform;
            Quaternion turn = t.rotation;
            Vector3 scale = t.lossyScale;
            Vector2 centre = t.position + turn * Vector3.Scale(scale, offset);
            Vector3 ax = turn * new Vector3(m_Size.x * scale.x * 0.5f, 0f), ay = turn * new Vector3(0f, m_Size.y * scale.y * 0.5f);
            Vector2 half = new Vector2(Mathf.Abs(ax.x) + Mathf.Abs(ay.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y));
            return new Box2(centre - half, centre + half);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField]
        private float m_Radius = 0.5f;

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        private float WorldRadius
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return m_Radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
            }
        }

        internal override Box2 WorldBox()
        {
            Vector2 centre = transform.TransformPoint(offset);
            float r = WorldRadius;
            return new Box2(centre - Vector2.one * r, centre + Vector2.one * r);
        }

        internal override bool Contains(Vector2 point)
        {
            return Vector2.Distance(point, transform.TransformPoint(offset)) <= WorldRadius;
        }
    }

    /// <summary>Pushes the dynamic bodies inside its object's colliders marked usedByEffector, each physics step.</summary>
    public class AreaEffector2D : Behaviour
    {
        [SerializeField]
        private float m_ForceAngle;
        [SerializeField]
        private float m_ForceMagnitude;

        public AreaEffector2D()
        {
            Physics2D.Register(this);
        }

        /// <summary>The force's direction in degrees, relative to the object's rotation.</summary>
        public float forceAngle
        {
            get { return m_ForceAngle; }
            set { m_ForceAngle = value; }
        }

        public float forceMagnitude
        {
            get { return m_ForceMagnitude; }
            set { m_ForceMagnitude = value; }
        }

        internal Vector2 Force
        {
            get
            {
                // The object's z rotation is always added to the angle. Unity adds it only while
                // useGlobalAngle is false, which is its default, and this stub has no such switch.
                float angle = (m_ForceAngle + transform.eulerAngles.z) * Mathf.Deg2Rad;
                return new Vector2((float)System.Math.Cos(angle), (float)System.Math.Sin(angle)) * m_ForceMagnitude;
            }
        }
    }

    /// <summary>An axis-aligned box in world space.</summary>
    internal struct Box2
    {
        public Vector2 min;
        public Vector2 max;

        public Box2(Vector2 min, Vector2 max)
        {
            this.min = min;
            this.max = max;
        }

        public static Box2 Empty
        {
            get { return new Box2(Vector2.one * float.MaxValue, Vector2.one * float.MinValue); }
        }

        public Vector2 center
        {
            get { return (min + max) * 0.5f; }
        }

        public Box2 Add(Vector2 p)
        {
            return new Box2(new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y)), new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y)));
        }

        public Box2 Shift(Vector2 by)
        {
            return new Box2(min + by, max + by);
        }

        public Box2 Grow(float r)
        {
            return new Box2(min - Vector2.one * r, max + Vector2.one * r);
        }

        public bool Contains(Vector2 p)
        {
            return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
        }

        public Vector2 Closest(Vector2 p)
        {
            return new Vector2(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y));
        }

        /// <summary>How far the two boxes overlap along an axis (0 = x, 1 = y); negative when apart.</summary>
        public float Overlap(Box2 other, int axis)
        {
            return axis == 0 ? Mathf.Min(max.x, other.max.x) - Mathf.Max(min.x, other.min.x) : Mathf.Min(max.y, other.max.y) - Mathf.Max(min.y, other.min.y);
        }
    }
}
