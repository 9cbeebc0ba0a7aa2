/*
 * Builds one house's config from a parsed dictionary: id and gender default to 0 when missing, and
 * the nested "produce" and "unlock" dictionaries are handed to their own config classes to parse.
 */
using System.Collections.Generic;

public class HouseConfig {
  public int id {
    get;
    private set;
  }
  public int gender {
    get;
    private set;
  }
  public HouseProduceConfig produce {
    get;
    private set;
  }
  public HouseUnlockConfig unlock {
    get;
    private set;
  }
  
  public HouseConfig(Dictionary<string, object> parameters) {
    id = DictionaryConvert.intValue(parameters, "id", 0);
    gender = DictionaryConvert.intValue(parameters, "gender", 0);
    produce = new HouseProduceConfig(DictionaryConvert.dictionaryValue(parameters, "produce"));
    unlock = new HouseUnlockConfig(DictionaryConvert.dictionaryValue(parameters, "unlock"));
  }
  
}
