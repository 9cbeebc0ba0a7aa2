/*
 * Holds the coefficients of one cost or effect curve for UnitValueConfig's formulas; the
 * multiplying terms baseExtra and rate fall back to 1, base and extra to 0.
 */
using System.Collections.Generic;

/// <summary>
/// 单元基础配置
/// </summary>
public class UnitBaseConfig
{
    public double baseValue { get; private set; }
    public double baseExtra { get; private set; }
    public double extraValue { get; private set; }
    public double rateValue { get; private set; }

    public UnitBaseConfig(Dictionary<string, object> parameters)
    {
        this.baseValue = DictionaryConvert.doubleValue(parameters, "base", 0);
        this.baseExtra = DictionaryConvert.doubleValue(parameters, "baseExtra", 1);
        this.extraValue = DictionaryConvert.doubleValue(parameters, "extra", 0);
        this.rateValue = DictionaryConvert.doubleValue(parameters, "rate", 1);
    }
}
