/*
 * Reads a house's unlock requirements: an integer level plus gold and gem amounts as doubles, each
 * 0 when its key is absent.
 */
using System.Collections.Generic;

public class HouseUnlockConfig {
  public int level {
    get;
    private set;
  }
  public double gold {
    get;
    private set;
  }
  public double gem {
    get;
    private set;
  }
  
  public HouseUnlockConfig(Dictionary<string, object> parameters) {
    level = DictionaryConvert.intValue(parameters, "level", 0);
    gold = DictionaryConvert.doubleValue(parameters, "gold", 0);
    gem = DictionaryConvert.doubleValue(parameters, "gem", 0);
  }
  
}
