/*
 * Parses a list of appearance entries into an array of HumanAppearConfigObject, one per list
 * element in the same order. Each entry holds timing floats read straight from its dictionary and
 * two ranges, count and radius, each taken from a nested dictionary with min and max keys.
 */
using System.Collections.Generic;

public class HumanAppearConfigObject {
  public float delay {
    get;
    private set;
  }
  public float speedRate {
    get;
    private set;
  }
  public float prepareTime {
    get;
    private set;
  }
  public int minCount {
    get;
    private set;
  }
  public int maxCount {
    get;
    private set;
  }
  public float interval {
    get;
    private set;
  }
  public float stayTime {
    get;
    private set;
  }
  public float minRadius {
    get;
    private set;
  }
  public float maxRadius {
    get;
    private set;
  }
  
  public HumanAppearConfigObject(Dictionary<string, object> parameters) {
    delay = DictionaryConvert.floatValue(parameters, "delay", 0);
    // speedRate defaults to 1 rather than 0 when absent; every other value here defaults to 0.
    speedRate = DictionaryConvert.floatValue(parameters, "speedRate", 1);
    prepareTime = DictionaryConvert.floatValue(parameters, "prepareTime", 0);
    // count is a nested dictionary; for example {"count": {"min": 2, "max": 5}} gives minCount 2
    // and maxCount 5.
    minCount = DictionaryConvert.intValue(DictionaryConvert.dictionaryValue(parameters, "count"), "min", 0);
    maxCount = DictionaryConvert.intValue(DictionaryConvert.dictionaryValue(parameters, "count"), "max", 0);
    interval = DictionaryConvert.floatValue(parameters, "interval", 0);
    stayTime = DictionaryConvert.floatValue(parameters, "stayTime", 0);
    minRadius = DictionaryConvert.floatValue(DictionaryConvert.dictionaryValue(parameters, "radius"), "min", 0);
    maxRadius = DictionaryConvert.floatValue(DictionaryConvert.dictionaryValue(parameters, "radius"), "max", 0);
  }
}

public class HumanAppearConfig {

  public HumanAppearConfigObject[] objs;
  
  public HumanAppearConfig(List<object> parameters) {
    // An empty list yields an empty array.
    objs = new HumanAppearConfigObject[parameters.Count];
    for (int i = 0; i < parameters.Count; i++) {
      objs [i] = new HumanAppearConfigObject(ObjectConvert.toDictionary(parameters [i]));
    }
  }
}
