// Stand-in for the Spine runtime: keeps the skin and each track's animations so a host can show them.
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        private readonly Dictionary<int, List<string>> tracks = new Dictionary<int, List<string>>();
        private readonly Dictionary<int, bool> loops = new Dictionary<int, bool>();

        // Per track: the current animation first, then the queued ones.
        public IReadOnlyDictionary<int, List<string>> Tracks { get { return tracks; } }
        // Per track: the loop flag of the last animation set or added.
        public IReadOnlyDictionary<int, bool> Loops { get { return loops; } }

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            tracks[trackIndex] = new List<string> { animationName };
            loops[trackIndex] = loop;
        }

        public void AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            if (!tracks.TryGetValue(trackIndex, out List<string> list))
            {
                list = new List<string>();
                tracks[trackIndex] = list;
            }
            list.Add(animationName);
            loops[trackIndex] = loop;
        }

        public void SetEmptyAnimation(int trackIndex, float mixDuration)
        {
            tracks[trackIndex] = new List<string>();
            loops.Remove(trackIndex);
        }
    }

    public class Skeleton
    {
        public string Skin { get; private set; }

        public void SetSkin(string skinName)
        {
            Skin = skinName;
        }
    }
}

namespace Spine.Unity
{
    using UnityEngine;

    public class SkeletonAnimation : MonoBehaviour
    {
        private Spine.AnimationState state;
        private Skeleton skeleton;

        public Spine.AnimationState AnimationState { get { return state ?? (state = new Spine.AnimationState()); } }
        public Skeleton Skeleton { get { return skeleton ?? (skeleton = new Skeleton()); } }
    }

    public class SkeletonGraphic : MonoBehaviour
    {
        private Spine.AnimationState state;

        public Spine.AnimationState AnimationState { get { return state ?? (state = new Spine.AnimationState()); } }
    }

    public class SpineAnimationAttribute : PropertyAttribute
    {
    }
}
