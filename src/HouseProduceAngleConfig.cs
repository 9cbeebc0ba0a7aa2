/*
 * Reads max and min floats, each 0 when absent, and the direct string from the dictionary given,
 * such as the "angle" one HouseProduceConfig passes.
 */
using System.Collections.Generic;

public class HouseProduceAngleConfig {
  public float max {
    get;
    private set;
  }
  public float min {
    get;
    private set;
  }
  public string direct {
    get;
    private set;
  }
  
  public HouseProduceAngleConfig(Dictionary<string, object> parameters) {
    max = DictionaryConvert.floatValue(parameters, "max", 0);
    min = DictionaryConvert.floatValue(parameters, "min", 0);
    direct = DictionaryConvert.stringValue(parameters, "direct");
  }

}
