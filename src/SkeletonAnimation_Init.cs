using System.Runtime.CompilerServices;
using FairyGUI;
using Spine;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Spine skeletons shown through FairyGUI graphs: a skeleton's GameObject hangs under its graph's
/// display object (a SaWrapper), and the graph places it in the UI. Also the game's shortcuts for
/// playing a skeleton's animations.
/// </summary>
public static class SkeletonAnimation_Init
{
    private static readonly ConditionalWeakTable<SkeletonAnimation, GGraph> _graphs = new ConditionalWeakTable<SkeletonAnimation, GGraph>();

    /// <summary>
    /// Makes the skeleton named name and shows it in graph, or in a new graph when graph is null.
    /// The skeleton draws on the UI's sorting layer unless uiSortingLayer is false, for an effect
    /// whose layer its parent decides. Nothing is drawn here, so scale has nothing to size.
    /// </summary>
    public static SkeletonAnimation getSkeletonAnimationGGraph(string name, float scale = 1f, GGraph graph = null, bool uiSortingLayer = true)
    {
        if (graph == null)
        {
            graph = new GGraph();
        }
        GameObject go = new GameObject(name);
        SkeletonAnimation sa = go.AddComponent<SkeletonAnimation>();
        if (uiSortingLayer)
        {
            sa.meshRenderer.sortingLayerName = NGraphics.sortingLayer;
        }
        SaWrapper wrapper = new SaWrapper(sa);
        graph.SetNativeObject(wrapper);
        go.transform.SetParent(wrapper.gameObject.transform, false);
        _graphs.AddOrUpdate(sa, graph);
        return sa;
    }

    extension(SkeletonAnimation sa)
    {
        /// <summary>
        /// The graph that shows the skeleton.
        /// </summary>
        public GGraph graph
        {
            get
            {
                GGraph graph;
                return _graphs.TryGetValue(sa, out graph) ? graph : null;
            }
        }
    }

    /// <summary>
    /// Plays the animation on the track, replacing what it played; with a delay it starts that
    /// many seconds later. Returns the seconds until the animation first ends.
    /// </summary>
    public static float setAnimation(this SkeletonAnimation sa, string name, bool loop, int trackIndex = 0, float delay = 0f)
    {
        TrackEntry entry;
        if (delay > 0f)
        {
            sa.AnimationState.ClearTrack(trackIndex);
            entry = sa.AnimationState.AddAnimation(trackIndex, name, loop, delay);
            return delay + entry.Animation.Duration;
        }
        entry = sa.AnimationState.SetAnimation(trackIndex, name, loop);
        return entry.Animation.Duration;
    }

    /// <summary>
    /// Plays the animation once, then takes the skeleton's graph off the UI: disposed with the
    /// skeleton when dispose is set, otherwise only removed from its parent. Returns the
    /// animation's length in seconds.
    /// </summary>
    public static float runRemoveActionByAnimation(this SkeletonAnimation sa, string name, bool dispose)
    {
        TrackEntry entry = sa.AnimationState.SetAnimation(0, name, false);
        entry.Complete += (TrackEntry completed) =>
        {
            GGraph graph = sa.graph;
            if (dispose)
            {
                graph.Dispose();
                UnityEngine.Object.Destroy(sa.gameObject);
            }
            else
            {
                graph.RemoveFromParent();
            }
        };
        return entry.Animation.Duration;
    }
}
