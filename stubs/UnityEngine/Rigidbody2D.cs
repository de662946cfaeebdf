// Engine stand-in: UnityEngine.Rigidbody2D, a plain 2D body that Physics2D's step moves (see Physics2D.cs):
// dynamic bodies fall by gravity and move by velocity, kinematic bodies move by velocity only, static ones stay.
using System;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePosition = 3,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    public class Rigidbody2D : Component
    {
        [SerializeField]
        private RigidbodyType2D m_BodyType;
        [SerializeField]
        private float m_Mass = 1f;
        [SerializeField]
        private float m_GravityScale = 1f;
        [SerializeField]
        private RigidbodyConstraints2D m_Constraints;
        private Vector2 velocityValue;

        // The force added since the last step, applied over the next one.
        internal Vector2 force;

        public Rigidbody2D()
        {
            Physics2D.Register(this);
        }

        public RigidbodyType2D bodyType
        {
            get { return m_BodyType; }
            set
            {
                m_BodyType = value;
                if (value == RigidbodyType2D.Static)
                {
                    velocityValue = Vector2.zero;
                    force = Vector2.zero;
                }
            }
        }

        public bool isKinematic
        {
            get { return m_BodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public Vector2 velocity
        {
            get { return velocityValue; }
            set
            {
                if (m_BodyType != RigidbodyType2D.Static)
                {
                    velocityValue = value;
                }
            }
        }

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = Mathf.Max(value, 0.0001f); }
        }

        public float gravityScale
        {
            get { return m_GravityScale; }
            set { m_GravityScale = value; }
        }

        public RigidbodyConstraints2D constraints
        {
            get { return m_Constraints; }
            set { m_Constraints = value; }
        }

        /// <summary>A force (mass times acceleration) applied over the next physics step; only dynamic bodies feel it.</summary>
        public void AddForce(Vector2 force)
        {
            if (m_BodyType == RigidbodyType2D.Dynamic)
            {
                this.force += force;
            }
        }
    }
}
