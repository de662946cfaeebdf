// Stand-in for the Spine runtime (namespaces Spine and Spine.Unity): SkeletonAnimation and SkeletonGraphic keep an
// AnimationState whose tracks hold the animation set on them (name, loop, time, time scale, end), and a skeleton
// keeps the skin set on it. The skeleton data is art that is not here, so an animation has no length of its own: a
// track runs until its TrackEnd; a skin is only its name.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    /// <summary>Spine's list type; here a plain list.</summary>
    public class ExposedList<T> : List<T>
    {
    }

    public class Skeleton
    {
        public float ScaleX { get; set; } = 1f;
        public float ScaleY { get; set; } = 1f;
        public SkeletonData Data { get; } = new SkeletonData();
        public Skin Skin { get; private set; }

        public void SetSkin(Skin newSkin)
        {
            Skin = newSkin;
        }
    }

    /// <summary>The skeleton's data is art that is not here: a skin looked up by name is a blank skin of that name.</summary>
    public class SkeletonData
    {
        public Skin FindSkin(string skinName)
        {
            return new Skin(skinName);
        }
    }

    /// <summary>A skin: its attachments are art that is not here, so it keeps its name and those of the skins added to it.</summary>
    public class Skin
    {
        private readonly List<string> added = new List<string>();

        public Skin(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public void AddSkin(Skin other)
        {
            added.Add(other.Name);
        }

        /// <summary>The skins it is made of, or its own name.</summary>
        public override string ToString()
        {
            return added.Count == 0 ? Name : string.Join(",", added);
        }
    }

    public class TrackEntry
    {
        internal string animationName;

        public bool Loop { get; set; }
        public float TrackTime { get; set; }
        public float TrackEnd { get; set; } = float.MaxValue;
        public float TimeScale { get; set; } = 1f;

        /// <summary>The animation's name, as Spine prints a track entry.</summary>
        public override string ToString()
        {
            return animationName;
        }
    }

    public class AnimationState
    {
        public ExposedList<TrackEntry> Tracks { get; } = new ExposedList<TrackEntry>();

        /// <summary>Sets the animation of a track, replacing what it played, from its start.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            while (Tracks.Count <= trackIndex)
            {
                Tracks.Add(null);
            }
            var entry = new TrackEntry { animationName = animationName, Loop = loop };
            Tracks[trackIndex] = entry;
            return entry;
        }

        /// <summary>Advances every track by its time scale; a track that reaches its TrackEnd is cleared.</summary>
        internal void Update(float delta)
        {
            for (int i = 0; i < Tracks.Count; i++)
            {
                TrackEntry entry = Tracks[i];
                if (entry == null)
                {
                    continue;
                }
                entry.TrackTime += delta * entry.TimeScale;
                if (entry.TrackTime >= entry.TrackEnd)
                {
                    Tracks[i] = null;
                }
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public float timeScale = 1f;

        public Skeleton skeleton { get; } = new Skeleton();

        public Spine.AnimationState state { get; } = new Spine.AnimationState();

        private void Update()
        {
            state.Update(Time.deltaTime * timeScale);
        }
    }

    /// <summary>The UI form of a skeleton (a Graphic in Spine).</summary>
    public class SkeletonGraphic : MonoBehaviour
    {
        public Spine.AnimationState AnimationState { get; } = new Spine.AnimationState();

        private void Update()
        {
            AnimationState.Update(Time.deltaTime);
        }
    }
}
