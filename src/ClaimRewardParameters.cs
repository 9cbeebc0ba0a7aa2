/*
 * Value type carrying one reward-claim option, multiple, which defaults to false in both the
 * constructor and Default.
 */
using System;

public struct ClaimRewardParameters
{
    public Boolean multiple;

    public ClaimRewardParameters(Boolean multiple = false)
    {
        this.multiple = multiple;
    }

    public static ClaimRewardParameters Default = new ClaimRewardParameters(false);
}
