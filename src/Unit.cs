/*
 * Base game object built from config and torn down in a fixed order. getUnit takes an instance
 * from DataUtils by class name, sets mainNode, then runs createNow: Awake, prepareCreate,
 * createNode, createBody, createExtraParts. deleteNow runs the matching steps in reverse (extra
 * parts, body, node), clears mainNode and calls OnDestroy. A per-unit skill manager is ticked in
 * update, and a string-keyed info dictionary holds loose state.
 */
using System.Collections.Generic;
using EducationUI;
using FairyGUI;
using GameLib.NotificationCenter;
using UnityEngine;

public class Unit : NSObject
{
    protected Dictionary<string,object> _config;
    public SkillManager skillManager { get; private set; }

    public virtual Dictionary<string, SkillConfigObject> skillConfigPlist
    {
        get { return SingletonData<DataUtils>.Instance.unitSkillConfig; }
    }

    public bool nodeExist { get; protected set; }
    public int group;


    public bool deleteLater;


    public static Unit getUnit(EducationNode mainNode, string className, Dictionary<string, object> userInfo)
    {
        // mainNode is set before createNow so creation hooks can reach the managers through it.
        Unit unit = SingletonData<DataUtils>.Instance.getObject<Unit>(className);
        unit.mainNode = mainNode;
        unit.createNow(userInfo);
        return unit;
    }

    protected virtual void Awake()
    {
        skillManager = new SkillManager(skillConfigPlist);
        skillManager.unit = this;
        _otherInfo = new Dictionary<string, object>();
        otherData = new UnitOtherData();
        deleteLater = false;
    }

    public virtual void createNow(Dictionary<string, object> parameters)
    {
        // Awake runs on every createNow and replaces the skill manager and info stores.
        Awake();
        _config = parameters;
        prepareCreate();
        createNode();
        createBody();
        createExtraParts();
    }

    protected virtual void prepareCreate()
    {
    }

    protected virtual void createNode()
    {
    }

    protected virtual void createBody()
    {
    }

    protected virtual void createExtraParts()
    {
    }

    protected virtual void createSkeletonNode()
    {
    }

    public virtual void update(float dt)
    {
        // update runs before midUpdate on every tick.
        skillManager.update(dt);
        skillManager.midUpdate(dt);
    }

    protected virtual void deleteExtraParts()
    {
        skillManager.stop();
        _otherInfo.Clear();
        otherData.clear();
    }

    protected virtual void deleteBody()
    {
    }

    protected virtual void deleteNode()
    {
        nodeExist = false;
    }

    public virtual void deleteNow()
    {
        deleteExtraParts();
        deleteBody();
        deleteNode();
        mainNode = null;
        // mainNode is cleared before OnDestroy, so the manager accessors below no longer resolve
        // from that point on.
        OnDestroy();
    }

    protected virtual void OnDestroy()
    {
        
    }

    public UnitOtherData otherData;


    public FairyGUI.GComponent node;


    // 解析后的碰撞框
    protected bool _contactBoxDirty;

    private Rect _contactBox;

    /// <summary>
    /// Recomputed only when _contactBoxDirty is set, which subclasses do after changing contactSize
    /// or position.
    /// </summary>
    public Rect contactBox
    {
        get
        {
            if (_contactBoxDirty)
            {
                _contactBoxDirty = false;
                _contactBox = getContactBox;
            }

            return _contactBox;
        }
    }

    // 碰撞箱大小
    public Vector2 contactSize { get; protected set; }

    // 获取碰撞箱
    public virtual Rect getContactBox
    {
        get { return getBox(contactSize); }
    }

    // 获取碰撞箱
    protected virtual Rect getBox(Vector2 size)
    {
        // Centers the box on center: center (100, 50) with size (20, 10) gives position (90, 45).
        return new Rect
        {
            position = center - size * 0.5f,
            size = size,
        };
    }


    public virtual Vector2 center
    {
        get { return node.xy; }
    }


    private Dictionary<string, object> _otherInfo;

    public EducationUI.EducationNode mainNode;

    /// <summary>
    /// These accessors read through mainNode and work only while it is set, between getUnit and
    /// deleteNow.
    /// </summary>
    public NotificationCenter noticeCenter
    {
        get { return mainNode.noticeCenter; }
    }

    public RuleManager ruleMgr
    {
        get { return mainNode.ruleMgr; }
    }

    public EducationData mainData
    {
        get { return mainNode.mainData; }
    }

    public UnitManager unitMgr
    {
        get { return mainNode.unitMgr; }
    }

    public void setOtherInfo(string key, object value)
    {
        _otherInfo[key] = value;
    }

    public object getOtherInfo(string key)
    {
        return DictionaryConvert.objectValue(_otherInfo, key);
    }

    public int getIntFromOtherInfo(string key)
    {
        return DictionaryConvert.intValue(_otherInfo, key);
    }

    public float getFloatFromOtherInfo(string key)
    {
        return DictionaryConvert.floatValue(_otherInfo, key);
    }

    public bool getBoolFromOtherInfo(string key)
    {
        return DictionaryConvert.boolValue(_otherInfo, key);
    }

    public string getStringFromOtherInfo(string key, string defaultValue = null)
    {
        return DictionaryConvert.stringValue(_otherInfo, key, defaultValue);
    }

    public void removeOtherInfo(string key)
    {
        if (_otherInfo.ContainsKey(key) == false)
            return;
        _otherInfo.Remove(key);
    }

    public void triggerSkillInterval(string className, string tag, bool needReset, Dictionary<string, object> parameters = null
        , bool needRemove = false)
    {
        skillManager.triggerSkillInterval(className, tag, needReset, parameters, 0, needRemove);
    }

    public void removeSkillByTag(string tag)
    {
        skillManager.removeSkillByTag(tag);
    }
    
}

public class UnitOtherData
{
    public void clear()
    {
    }
}
