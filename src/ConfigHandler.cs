/*
 * Base for configuration singletons. Each subclass gets one instance from a static initializer,
 * and its constructor turns on async loading and calls OnInit inside the base constructor, before
 * any subclass constructor body runs; that is where a subclass sets its path and options.
 * LoadConfig reads the text asset either directly or through a callback and passes it to
 * OnLoadConfig. OnLoadConfig marks the config as loaded and, for non-protobuf configs, parses the
 * JSON into a dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 配置处理器基类
/// </summary>
public abstract class ConfigHandler<T> : IConfigHandler where T : new()
{
    protected string _configRelativeURL;


    public bool configLoaded { get; set; }
    public bool loadAsync { get; set; } 
    public bool isProtobuf = false;
    //加载的配置内容
    protected Dictionary<string, object> _config;

    /*单例*/
    private static T _instance = new T();

    public static T Instance
    {
        get
        {
            return _instance;
        }
    }


    protected ConfigHandler()
    {
        loadAsync = true;
        this.OnInit();
    }


    // load config 
    public void LoadConfig()
    {
        Debug.Log("init " + typeof(T));
        configLoaded = false;
        LoadConfig(_configRelativeURL);

    }


    protected void LoadConfig(string configRelativeURL)
    {
        // A null path, or an asset that is missing or has no text, still reaches
        // OnLoadConfig(null). configLoaded then becomes true while _config keeps its previous
        // contents.
        if (configRelativeURL == null)
        {
            OnLoadConfig(null);
            return;
        }
        if (loadAsync)
        {
            FileUtils.Instance.LoadFromFileAsync<TextAsset>(configRelativeURL,
                (obj) =>
                {
                    if (obj == null || obj.text == null)
                    {
                        OnLoadConfig(null);
                        return;
                    }
                    OnLoadConfig(obj);
                });
        }
        else
        {
            TextAsset obj = FileUtils.Instance.LoadFromFile<TextAsset>(configRelativeURL);
            if (obj == null || obj.text == null)
            {
                OnLoadConfig(null);
                return;
            }
            OnLoadConfig(obj);
        }


    }

    /// <summary>
    /// Overrides need to call base, or configLoaded stays false.
    /// </summary>
    protected virtual void OnLoadConfig(TextAsset textAsset)
    {
        configLoaded = true;
        if(!isProtobuf && textAsset != null)
        {
            _config = JsonParse.DeserializeObject<Dictionary<string, object>>(textAsset.text);
        }
    }
    public virtual void ChangeLanguage()
    {
    }


    protected abstract void OnInit();

    public virtual void RemoveDelegate()
    {
    }
}
