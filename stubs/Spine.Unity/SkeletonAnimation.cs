// Stand-in for Spine's Unity components SkeletonRenderer/SkeletonAnimation (no skeleton data, nothing drawn; tracks advance from the frame loop).
using System.Collections.Generic;
using Spine;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        public Skeleton skeleton = new Skeleton();

        public MeshRenderer meshRenderer
        {
            get
            {
                MeshRenderer renderer = GetComponent<MeshRenderer>();
                if (renderer == null)
                {
                    renderer = gameObject.AddComponent<MeshRenderer>();
                }
                return renderer;
            }
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        private static readonly List<SkeletonAnimation> _live = new List<SkeletonAnimation>();

        private readonly Spine.AnimationState _state = new Spine.AnimationState();

        /// <summary>
        /// Every instance advances from Engine.onFrame through this static hook, unlike
        /// spine-unity, where each SkeletonAnimation advances its own state in its Update.
        /// </summary>
        static SkeletonAnimation()
        {
            Engine.onFrame += UpdateAll;
        }

        public SkeletonAnimation()
        {
            _live.Add(this);
        }

        public Spine.AnimationState AnimationState
        {
            get { return _state; }
        }

        /// <summary>Advances the tracks of every live, enabled and active SkeletonAnimation by the frame's time.</summary>
        private static void UpdateAll()
        {
            _live.RemoveAll(sa => sa == null);
            foreach (SkeletonAnimation sa in _live.ToArray())
            {
                if (sa != null && sa.enabled && sa.gameObject.activeInHierarchy)
                {
                    sa._state.Update(Time.deltaTime);
                }
            }
        }
    }
}
