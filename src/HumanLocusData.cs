using UnityEngine;

/// <summary>
/// Where a new person walks: towards pos (type Postion) or along radian (type Radian), at
/// speedRate; prepare keeps it standing until the player touches the world. Pooled by
/// EducationData.popHumanLocusData/pushHumanLocusData.
/// </summary>
public class HumanLocusData
{
    public HumanLocusDataType type;
    public bool prepare;
    public Vector2 pos;
    public float radian;
    public float speedRate;
}
