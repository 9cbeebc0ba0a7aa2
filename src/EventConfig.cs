/*
 * Reads the space settings from a parameter dictionary. SpaceConfig takes its "skill"
 * sub-dictionary and hands it to SpaceSkillConfig, which reads id, interval, duration and range,
 * each falling back to 0 when the key is absent. SpaceSkill4 reads interval as the time between
 * its strikes.
 */
using System.Collections.Generic;

public class SpaceSkillConfig
{
    public int id
    {
        get;
        private set;
    }

    public float interval
    {
        get;
        private set;
    }

    public float duration
    {
        get;
        private set;
    }

    public float range
    {
        get;
        private set;
    }

    public SpaceSkillConfig(Dictionary<string, object> parameters)
    {
        id = DictionaryConvert.intValue(parameters, "id", 0);
        interval = DictionaryConvert.floatValue(parameters, "interval", 0.0f);
        duration = DictionaryConvert.floatValue(parameters, "duration", 0.0f);
        range = DictionaryConvert.floatValue(parameters, "range", 0.0f);
    }
}

public class SpaceConfig
{
    public SpaceSkillConfig skill
    {
        get;
        private set;
    }

    public SpaceConfig(Dictionary<string, object> parameters)
    {
        // If "skill" is absent, dictionaryValue is given null as its fallback.
        skill = new SpaceSkillConfig(parameters.dictionaryValue("skill", null));
    }
}
