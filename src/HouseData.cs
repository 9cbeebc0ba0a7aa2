/*
 * Holds a house's runtime state, namely its config, its id and a status that takes the HouseStatus
 * values. The state is loaded either from saved data or fresh from a config, and written back
 * through toDictionary.
 */
using System.Collections.Generic;

public class HouseStatus {
  public const int None = 0;
  public const int Lock = 1;
  public const int Unlocking = 2;
  public const int Unlock = 3;
}

public class HouseData {
  public HouseConfig config {
    get;
    private set;
  }
  
  public int id {
    get;
    private set;
  }
  
  public int status;
  
  public bool needProduceManyHuman;
  
  public Dictionary<string, object> cacheData;
  
  public HouseData () {
    cacheData = new Dictionary<string, object> ();
  }
  
  public void reloadDataByData(Dictionary<string, object> parameters, Dictionary<int, HouseConfig> configs) {
    id = DictionaryConvert.intValue(parameters, "id", 0);
    // Dictionary indexer: an id with no entry in configs throws KeyNotFoundException.
    config = configs [id];
    status = DictionaryConvert.intValue(parameters, "status", 0);
    updateValue ();
  }

  public void reloadDataByConfig(HouseConfig config) {
    this.config = config;
    this.id = this.config.id;
    // Fresh start: house 1 begins unlocked, every other id locked.
    this.status = this.id == 1 ? HouseStatus.Unlock : HouseStatus.Lock;
    updateValue ();
  }

  private void updateValue () {

  }
  
  public void unlocking () {
    status = HouseStatus.Unlocking;
  }
  
  public void unlock () {
    status = HouseStatus.Unlock;
    needProduceManyHuman = true;
  }

  /// <summary>
  /// Returns the same cacheData instance on each call, overwriting its id and status entries.
  /// </summary>
  public Dictionary<string, object> toDictionary () {
    cacheData ["id"] = id;
    cacheData ["status"] = status;
    return cacheData;
  }
}
