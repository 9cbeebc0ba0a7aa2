/// <summary>
/// The two disaster ad boosts by their DisasterAdData.type: a timed speed-up (DURATION) and
/// automatic skills (ACTIVE).
/// </summary>
public static class DisasterAD
{
    public static class AD_TYPE
    {
        public const int DURATION = DisasterAdType.Speedup;
        public const int ACTIVE = DisasterAdType.Skill;
    }
}
