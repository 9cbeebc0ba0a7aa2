/// <summary>
/// Whether the guide layer lets touches through (Normal) or blocks them.
/// </summary>
public enum GuideNodeLayerTouchStatus
{
    Normal,
    Block,
}
