/*
 * Parses one animation entry from a config dictionary into typed fields and precomputes "exists"
 * flags, so callers test booleans instead of nulls. The lists next and preventBy are cleaned by
 * getStrings, which drops "none" entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitAnimeObject
{
    public string animateName;
    public bool loop;
    public bool setupPose;
    public bool spliceAnimate;
    public string configKey;
    public float timeScale;
    public List<object> skills;

    public string[] next;
    public List<string> preventBy;

    public bool animateNameExist;
    public bool skillsExist;
    public bool nextExist;
    public bool preventByExist;
    public bool effectExist;

    public UnitAnimeObject(Dictionary<string, object> parameters)
    {
        // animateName and loop are read with the indexer, so a missing key throws
        // KeyNotFoundException; "%@" becomes "{0}" so the name works with string.Format.
        animateName = ObjectConvert.toString(parameters["animateName"], null)?.Replace("%@", "{0}");
        loop = ObjectConvert.toBool(parameters["loop"], false);
        setupPose = DictionaryConvert.boolValue(parameters, "setupPose");
        spliceAnimate = DictionaryConvert.boolValue(parameters, "spliceAnimate");
        configKey = DictionaryConvert.stringValue(parameters, "configKey");
        // A missing timeScale defaults to 1, which means normal speed.
        timeScale = DictionaryConvert.floatValue(parameters, "timeScale", 1);
        skills = DictionaryConvert.listValue(parameters ,"skill");
        List<string> t = getStrings(parameters, "next");
        next = t == null ? null : t.ToArray();
        preventBy = getStrings(parameters, "preventBy");

        // A literal "none" name counts as no animation.
        animateNameExist = (animateName!=null && animateName != "none");
        skillsExist = skills != null;
        nextExist = next != null;
        preventByExist = preventBy != null;
    }

    /// <summary>
    /// Drops null and "none" entries, and returns null when nothing is left: ["none"] gives null,
    /// so nextExist becomes false.
    /// </summary>
    private List<string> getStrings(Dictionary<string, object> parameters, string key)
    {
        List<object> t = DictionaryConvert.listValue(parameters, key);
        if (t != null && t.Count > 0)
        {
            List<string> strings = new List<string>();

            foreach (string name in t)
            {
                if (name != null && StringConvert.equals(name, Lowercase.None) == false)
                    strings.Add(name);
            }

            if (strings.Count > 0)
                return strings;
        }

        return null;
    }
}
