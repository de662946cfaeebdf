// Engine stand-in: UnityEngine.AudioSource and AudioClip. A source keeps its state (clip, volume, mute, loop, the
// 3D settings, whether it is playing); nothing sounds. Clips are blank (no samples), so only a looping Play lasts.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        [SerializeField]
        private AudioClip m_Clip;
        [SerializeField]
        private float m_Volume = 1f;
        [SerializeField]
        private bool m_Mute;
        [SerializeField]
        private bool m_Loop;
        [SerializeField]
        private float m_DopplerLevel = 1f;
        [SerializeField]
        private float m_MinDistance = 1f;
        [SerializeField]
        private float m_MaxDistance = 500f;
        [SerializeField]
        private float m_SpatialBlend;
        private bool playing;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool mute
        {
            get { return m_Mute; }
            set { m_Mute = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public float dopplerLevel
        {
            get { return m_DopplerLevel; }
            set { m_DopplerLevel = value; }
        }

        public float minDistance
        {
            get { return m_MinDistance; }
            set { m_MinDistance = value; }
        }

        public float maxDistance
        {
            get { return m_MaxDistance; }
            set { m_MaxDistance = value; }
        }

        public float spatialBlend
        {
            get { return m_SpatialBlend; }
            set { m_SpatialBlend = Mathf.Clamp01(value); }
        }

        /// <summary>A looping clip plays until the source is disabled; a blank clip played once ends at once.</summary>
        public bool isPlaying
        {
            get { return playing && m_Loop && m_Clip != null && isActiveAndEnabled; }
        }

        public void Play()
        {
            playing = true;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }
}
