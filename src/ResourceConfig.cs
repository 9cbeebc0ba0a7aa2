/*
 * Holds the static settings of one resource, filled from a config dictionary by ReloadConfig. On
 * first read, FullUrl normalizes package URLs through FairyGUI and caches the result.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class ResourceConfig
{
	public int Id { get; private set; }

	private string Url { get; set; }
	public int Cooldown { get; private set; }
	public int CooldownCount { get; private set; }
	public ObjectConfig ObjectConfig { get; private set; }
	public long Limit;

	private Dictionary<string, object> _config;

	private string _fullUrl;

	public string FullUrl
	{
		get
		{
			// An empty result is not cached, so an empty Url is checked again on every read.
			if (string.IsNullOrEmpty(_fullUrl))
			{
				if (Url.StartsWith(CacheUtils.URL_PREFIX))
				{
					_fullUrl = UIPackage.NormalizeURL(Url);
				}
				else
				{
					_fullUrl = Url;
				}
			}

			return _fullUrl;
		}
	}

	public void ReloadConfig(Dictionary<string, object> config)
	{
		// An empty config leaves every earlier value in place.
		if (config.isEmpty()) return;
		_config = config;
		Id = _config.intValue("id");
		Url = _config.stringValue("url");
		// The count defaults to 1 when the key is absent.
		CooldownCount = _config.intValue("count", 1);
		Cooldown = _config.intValue("cooldown");
		ObjectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("resource", Id);
		Limit = _config.longValue("limit");
	}
}
