using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Unit helpers: objects built from class names, the contact handler names, method lookup for
/// BodyUnit, pools of the lists and buffers that bodies reuse, and the unit skill table.
/// </summary>
public class DataUtils : SingletonData<DataUtils>
{
    public const string UnitSkillConfigURL = "unitSkill.json";

    private Dictionary<string, SkillConfigObject> _unitSkillConfig;

    private readonly Stack<ExtendList<Collider2D>> _collider2DPool = new Stack<ExtendList<Collider2D>>();
    private readonly Stack<ExtendList<SkeletonPartFixture>> _saPartFixturePool = new Stack<ExtendList<SkeletonPartFixture>>();
    private readonly Stack<ExtendList<SkeletonPartGroup>> _saPartGroupPool = new Stack<ExtendList<SkeletonPartGroup>>();
    private readonly Stack<float[]> _skeletonVertsPool = new Stack<float[]>();
    private readonly Stack<Vector2[]> _skeletonVectorsPool = new Stack<Vector2[]>();

    protected override void OnInit()
    {
    }

    /// <summary>
    /// Skill name to its interrupt/pause/prevent lists, read once from unitSkill.json: an object
    /// keyed by skill class name. Without the file no skill constrains another.
    /// </summary>
    public Dictionary<string, SkillConfigObject> unitSkillConfig
    {
        get
        {
            if (_unitSkillConfig == null)
            {
                _unitSkillConfig = new Dictionary<string, SkillConfigObject>();
                TextAsset textAsset = FileUtils.Instance.LoadFromFile<TextAsset>(UnitSkillConfigURL);
                if (textAsset != null && !string.IsNullOrEmpty(textAsset.text))
                {
                    Dictionary<string, object> config = JsonParse.DeserializeObject<Dictionary<string, object>>(textAsset.text);
                    foreach (var item in config)
                    {
                        _unitSkillConfig[item.Key] = new SkillConfigObject(ObjectConvert.toDictionary(item.Value));
                    }
                }
            }
            return _unitSkillConfig;
        }
    }

    public static Type getType(string className)
    {
        return Type.GetType(className);
    }

    /// <summary>
    /// A new instance of the named class, built with its parameterless constructor.
    /// </summary>
    public T getObject<T>(string className)
    {
        return (T)Activator.CreateInstance(getType(className));
    }

    /// <summary>
    /// A new instance of type, built with its constructor that takes the parameters dictionary.
    /// </summary>
    public T getSkillActivator<T>(Type type, Dictionary<string, object> parameters)
    {
        return (T)Activator.CreateInstance(type, new object[] { parameters });
    }

    // The handler a BodyUnit calls for a contact with a unit of the given type, e.g.
    // "beginContactWithBuoy".
    public string getBeginContact(string unitType)
    {
        return "beginContactWith" + unitType;
    }

    public string getPresolveContact(string unitType)
    {
        return "presolveContactWith" + unitType;
    }

    public string getEndContact(string unitType)
    {
        return "endContactWith" + unitType;
    }

    /// <summary>
    /// The unit's method with that name taking one Contact (contact true) or nothing; null when
    /// there is none.
    /// </summary>
    public static MethodInfo getMethod(BodyUnit unit, string name, bool contact)
    {
        Type[] parameterTypes = contact ? new Type[] { typeof(Contact) } : Type.EmptyTypes;
        return unit.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
            null, parameterTypes, null);
    }

    /// <summary>
    /// The unit's method with that name taking one object per argument passed; null when there is
    /// none.
    /// </summary>
    public static MethodInfo getMethod(BodyUnit unit, string name, object[] ps)
    {
        int count = ps == null ? 0 : ps.Length;
        Type[] parameterTypes = new Type[count];
        for (int i = 0; i < count; i++)
        {
            parameterTypes[i] = typeof(object);
        }
        return unit.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
            null, parameterTypes, null);
    }

    public ExtendList<Collider2D> popCollider2D()
    {
        return _collider2DPool.Count > 0 ? _collider2DPool.Pop() : new ExtendList<Collider2D>();
    }

    public void pushCollider2D(ExtendList<Collider2D> list, bool clear)
    {
        if (clear)
        {
            list.Clear();
        }
        _collider2DPool.Push(list);
    }

    public ExtendList<SkeletonPartFixture> popSaPartFixture()
    {
        return _saPartFixturePool.Count > 0 ? _saPartFixturePool.Pop() : new ExtendList<SkeletonPartFixture>();
    }

    public void pushSaPartFixture(ExtendList<SkeletonPartFixture> list, bool clear)
    {
        if (clear)
        {
            list.Clear();
        }
        _saPartFixturePool.Push(list);
    }

    public ExtendList<SkeletonPartGroup> popSaPartGroup()
    {
        return _saPartGroupPool.Count > 0 ? _saPartGroupPool.Pop() : new ExtendList<SkeletonPartGroup>();
    }

    public void pushSaPartGroup(ExtendList<SkeletonPartGroup> list, bool clear)
    {
        if (clear)
        {
            list.Clear();
        }
        _saPartGroupPool.Push(list);
    }

    /// <summary>
    /// The world vertices of one region attachment: four corners, x and y each.
    /// </summary>
    public float[] popSkeletonVerts()
    {
        return _skeletonVertsPool.Count > 0 ? _skeletonVertsPool.Pop() : new float[8];
    }

    public void pushSkeletonVerts(float[] verts, bool clear)
    {
        if (clear)
        {
            Array.Clear(verts, 0, verts.Length);
        }
        _skeletonVertsPool.Push(verts);
    }

    public Vector2[] popSkeletonVectors()
    {
        return _skeletonVectorsPool.Count > 0 ? _skeletonVectorsPool.Pop() : new Vector2[4];
    }

    public void pushSkeletonVectors(Vector2[] vectors, bool clear)
    {
        if (clear)
        {
            Array.Clear(vectors, 0, vectors.Length);
        }
        _skeletonVectorsPool.Push(vectors);
    }
}
