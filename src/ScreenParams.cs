/// <summary>
/// The design screen (portrait 720 x 1280) and the fixed layout values laid over it.
/// </summary>
public static class ScreenParams
{
    public const float Width = 720f;
    public const float Height = 1280f;

    /// <summary>
    /// Room kept free at the top and bottom of an iPhone X-style screen.
    /// </summary>
    public const float IphoneXTopHeight = 88f;
    public const float IphoneXBottomHeight = 68f;

    /// <summary>
    /// Above the windows, below the locus animation and network loading layers (100000 and up).
    /// </summary>
    public const int GuideLayerSortingOrder = 10000;
}
