/// <summary>
/// Phases of a coin (CoinLocus); None is the idle phase a new object starts in.
/// </summary>
public enum CoinLocusStatus
{
    None,
    Prepare,
    Stay,
    Over,
}
