/*
 * Reads a unit's id and builds one UnitValueConfig per entry of types, each initialized from the
 * sub-dictionary under that type's key.
 */
using System.Collections.Generic;

/// <summary>
/// 单元配置
/// </summary>
public class UnitConfig
{
    public int id { get; private set; }
    public Dictionary<string, UnitValueConfig> values { get; private set; }

    //  获取类型
    public virtual UnitValueType[] types { get { return null; } }

    public virtual void initialize(Dictionary<string, object> parameters)
    {
        this.id = DictionaryConvert.intValue(parameters, "id");

        this.values = new Dictionary<string, UnitValueConfig>();
        // The base types returns null, so initialize needs a subclass that overrides types.
        foreach (UnitValueType type in this.types)
        {
            // The concrete config class is chosen by name through DataUtils, then given the type's
            // cost and effect kinds.
            UnitValueConfig config = SingletonData<DataUtils>.Instance.getObject<UnitValueConfig>(type.className);
            config.initialize(DictionaryConvert.dictionaryValue(parameters, type.key), type.cost, type.effect);
            this.values[type.key] = config;
        }
    }
}
