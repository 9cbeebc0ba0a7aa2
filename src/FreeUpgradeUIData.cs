/// <summary>
/// The free-upgrade offers. EffectStatus is the effectId a paid upgrade passes to
/// AdFreeUpgradeOtherUIData.setLevelUpCount and the menu row checks with isEffectStatus: the
/// people (id 0) use 1-3, each disaster 2 and 3.
/// </summary>
public static class FreeUpgradeUIData
{
    public static class EffectStatus
    {
        public const int HumanSpeed = 1;
        public const int HumanOutput = 2;
        public const int HumanExtraCount = 3;
        public const int DisasterSkill = 2;
        public const int DisasterSpeed = 3;
    }
}
