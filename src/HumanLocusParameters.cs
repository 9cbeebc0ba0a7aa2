/// <summary>
/// Keys of the parameters a HumanLocus skill is triggered with; the name is the key.
/// </summary>
public enum HumanLocusParameters
{
    locusData,
}
