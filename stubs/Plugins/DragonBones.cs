// Stand-in for the DragonBones runtime (namespace DragonBones): UnityArmatureComponent keeps an armature (flips)
// and an animation player whose states hold the animation played (name, frame, play count, playing or stopped).
// The armature data is art that is not here: each animation is taken as NominalFrames frames at FrameRate
// frames a second (1 s), so a state with a play count stops after that many runs.
using UnityEngine;

namespace DragonBones
{
    /// <summary>The armature and texture data asset (a ScriptableObject in DragonBones).</summary>
    public class UnityDragonBonesData : Object
    {
    }

    public class Armature
    {
        /// <summary>
        /// Setting a flip here changes nothing drawn; in DragonBones it mirrors the armature.
        /// </summary>
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    public class AnimationState
    {
        internal const float FrameRate = 24f;
        internal const uint NominalFrames = 24;

        internal int playTimes;
        internal float currentTime;

        internal AnimationState(string name)
        {
            this.name = name;
        }

        public string name { get; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        internal void Advance(float delta)
        {
            if (!isPlaying)
            {
                return;
            }
            currentTime += delta;
            if (playTimes > 0 && currentTime >= playTimes * NominalFrames / FrameRate)
            {
                currentTime = playTimes * NominalFrames / FrameRate;
                isPlaying = false;
            }
        }
    }

    public class Animation
    {
        private AnimationState current;

        public float timeScale { get; set; } = 1f;

        /// <summary>The state of the animation of that name, if it is the one played, else null.</summary>
        public AnimationState GetState(string animationName)
        {
            return current != null && current.name == animationName ? current : null;
        }

        /// <summary>Plays an animation from a frame, playTimes times (0 for ever; -1 as the data says, here for ever).</summary>
        public AnimationState GotoAndPlayByFrame(string animationName, uint frame = 0, int playTimes = -1)
        {
            current = new AnimationState(animationName) { playTimes = playTimes < 0 ? 0 : playTimes, currentTime = frame / AnimationState.FrameRate };
            current.Play();
            return current;
        }

        public AnimationState GotoAndStopByFrame(string animationName, uint frame = 0)
        {
            current = new AnimationState(animationName) { currentTime = frame / AnimationState.FrameRate };
            return current;
        }

        internal void Advance(float delta)
        {
            current?.Advance(delta * timeScale);
        }
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        public Armature armature { get; } = new Armature();

        public Animation animation { get; } = new Animation();

        public float timeScale
        {
            get { return animation.timeScale; }
            set { animation.timeScale = value; }
        }

        private void Update()
        {
            animation.Advance(Time.deltaTime);
        }
    }
}
