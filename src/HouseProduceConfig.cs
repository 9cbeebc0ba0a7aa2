/*
 * Parses a house's production settings: the nested "tap" and "angle" dictionaries go to their own
 * config classes, while count, explosionCountRate and explosionTimeRate are read directly.
 */
using System.Collections.Generic;

public class HouseProduceConfig {
  public HouseProduceTapConfig tap {
    get;
    private set;
  }
  public HouseProduceAngleConfig angle {
    get;
    private set;
  }
  public int count {
    get;
    private set;
  }
  public int explosionCountRate {
    get;
    private set;
  }
  public float explosionTimeRate {
    get;
    private set;
  }
  
  public HouseProduceConfig(Dictionary<string, object> parameters) {
    tap = new HouseProduceTapConfig(DictionaryConvert.dictionaryValue(parameters, "tap"));
    angle = new HouseProduceAngleConfig(DictionaryConvert.dictionaryValue(parameters, "angle"));
    // Missing numeric keys fall back to non-zero defaults: count 1, explosionCountRate 2 and
    // explosionTimeRate 2.0.
    count = DictionaryConvert.intValue(parameters, "count", 1);
    explosionCountRate = DictionaryConvert.intValue(parameters, "explosionCountRate", 2);
    explosionTimeRate = DictionaryConvert.floatValue(parameters, "explosionTimeRate", 2);
  }
  
}
