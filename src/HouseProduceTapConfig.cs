/*
 * Reads a tap's duration and rate as floats from the dictionary it receives, with 0 for either
 * when missing.
 */
using System.Collections.Generic;

public class HouseProduceTapConfig {

  public float duration {
    get;
    private set;
  }

  public float rate {
    get;
    private set;
  }
  public HouseProduceTapConfig(Dictionary<string, object> parameters) {
    duration = DictionaryConvert.floatValue(parameters, "duration", 0);
    rate = DictionaryConvert.floatValue(parameters, "rate", 0);
  }
  
}
