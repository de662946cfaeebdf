// Engine stand-in: UnityEngine.Camera, an orthographic camera looking along +z; it maps screen pixels (Screen's
// size, (0, 0) at the bottom left) to world points and back. Nothing draws: Render leaves its target texture blank.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public static RenderTexture active { get; set; }
    }

    public class Camera : Behaviour
    {
        private static readonly List<Camera> cameras = new List<Camera>();

        [SerializeField]
        private float m_OrthographicSize = 5f;

        public Camera()
        {
            cameras.Add(this);
        }

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                cameras.RemoveAll(c => c.destroyed);
                return cameras.FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
            }
        }

        /// <summary>Half the height of the view, in world units.</summary>
        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        public RenderTexture targetTexture { get; set; }

        private float PixelsPerUnit
        {
            get { return Screen.height / (2f * m_OrthographicSize); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3((position.x - eye.x) * PixelsPerUnit + Screen.width / 2f, (position.y - eye.y) * PixelsPerUnit + Screen.height / 2f, position.z - eye.z);
        }

        /// <summary>Renders the view into targetTexture; nothing draws here, so the texture keeps its blank pixels.</summary>
        public void Render()
        {
        }
    }
}
