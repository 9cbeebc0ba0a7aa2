using FairyGUI;
using Spine.Unity;

/// <summary>
/// The display object of a graph that shows a Spine skeleton; it leads from the graph back to the
/// skeleton.
/// </summary>
public class SaWrapper : DisplayObject
{
    public SkeletonAnimation sa { get; private set; }

    public SaWrapper(SkeletonAnimation sa)
    {
        this.sa = sa;
    }
}
