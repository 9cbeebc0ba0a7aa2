/*
 * Binds a unit's FairyGUI component and plays its animations in one of two modes, chosen by the
 * virtual type. In Node mode, positions come from the "body1" and "body2" graphs, and animations
 * are movie clip children switched through the "aniStatus" controller. In Sa mode, positions come
 * from named bones of the Spine skeleton in "saGraph", and animations play on that skeleton.
 * startWithUnit or startWithNode caches these parts, the position properties turn them into
 * coordinates of the node's parent, and stop drops the references. Subclasses override type, the
 * key mapping, the clip durations and the shoot bone names.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using Spine.Unity;
using Spine;
using DG.Tweening;
using EducationUI;

public class UnitNodeObject {
    protected Unit unit;

    protected GComponent _node;

    /// <summary>
    /// Used only in Node mode; touch, size and UI positions also fall back to these two graphs.
    /// </summary>
    private GGraph _body1Node;
    private GGraph _body2Node;
    private Controller _aniController;

    private GGraph _saNode;
    private SkeletonAnimation _sa;
    /// <summary>
    /// Looked up by name in startWithNode; the Sa position getters expect the skeleton to have
    /// bones box1, box2, size1, size2, touch1, touch2 and ui.
    /// </summary>
    private Bone _body1Bone;
    private Bone _body2Bone;
    private Bone _touch1Bone;
    private Bone _touch2Bone;
    private Bone _size1Bone;
    private Bone _size2Bone;
    private Bone _uiBone;

    /// <summary>
    /// Read during startWithNode, so it must be set before then. True places the skeleton origin at
    /// the node's centre instead of its bottom centre.
    /// </summary>
    public bool isCenter;

    /// <summary>
    /// Default single shoot bone; subclasses return more names, and names missing from the skeleton
    /// are skipped.
    /// </summary>
    public virtual string[] shootBoneStrings
    {
        get { return new string[1]{"shoot"}; }
    }

    /// <summary>
    /// Filled only in Sa mode, so Node mode objects always shoot from _node.xy.
    /// </summary>
    protected ExtendList<Bone> _shootBones;

    public Rect contactBox
    {
        get 
        {
            // Ordering the two corners per axis lets the points lie on either diagonal; (30, 80)
            // and (10, 20) give x 10 to 30 and y 20 to 80.
            Vector2 p1 = bodyP1;
            Vector2 p2 = bodyP2;
            return new Rect()
            {
                xMin = Mathf.Min(p1.x, p2.x),
                xMax = Mathf.Max(p1.x, p2.x),
                yMin = Mathf.Min(p1.y, p2.y),
                yMax = Mathf.Max(p1.y, p2.y)
            };
        }
    }

    public Rect touchBox
    {
        get 
        {
            Vector2 p1 = touchP1;
            Vector2 p2 = touchP2;
            return new Rect()
            {
                xMin = Mathf.Min(p1.x, p2.x),
                xMax = Mathf.Max(p1.x, p2.x),
                yMin = Mathf.Min(p1.y, p2.y),
                yMax = Mathf.Max(p1.y, p2.y)
            };
        }
    }

    public Rect sizeBox
    {
        get 
        {
            // The extent of this box sets the node size in Sa mode.
            Vector2 p1 = sizeP1;
            Vector2 p2 = sizeP2;
            return new Rect()
            {
                xMin = Mathf.Min(p1.x, p2.x),
                xMax = Mathf.Max(p1.x, p2.x),
                yMin = Mathf.Min(p1.y, p2.y),
                yMax = Mathf.Max(p1.y, p2.y)
            };
        }
    }

    /// <summary>
    /// Decides the mode for every getter and for playAni; a value other than Node or Sa makes the
    /// positions zero and playAni return 0.
    /// </summary>
    public virtual UnitNodeObjectType type {
        get { return UnitNodeObjectType.Node; }
    }

    // body
    public virtual Vector2 bodyP1
    {
        get
        {
            if(type == UnitNodeObjectType.Node)
            {
                return getXYByGGraph(_body1Node);
            }
            else if(type == UnitNodeObjectType.Sa)
            {
                return getXYByBone(_body1Bone);
            }
            else
            {
                return Vector2.zero;
            }
        }
    }

    public virtual Vector2 bodyP2
    {
        get
        {
            if(type == UnitNodeObjectType.Node)
            {
                return getXYByGGraph(_body2Node);
            }
            else if(type == UnitNodeObjectType.Sa)
            {
                return getXYByBone(_body2Bone);
            }
            else
            {
                return Vector2.zero;
            }
        }
    }

    // touch
    public virtual Vector2 touchP1
    {
        get
        {
            if(type == UnitNodeObjectType.Node)
            {
                // In Node mode, the touch points equal the body graphs; Sa mode has separate touch
                // bones.
                return getXYByGGraph(_body1Node);
            }
            else if(type == UnitNodeObjectType.Sa)
            {
                return getXYByBone(_touch1Bone);
            }
            else
            {
                return Vector2.zero;
            }
        }
    }

    public virtual Vector2 touchP2
    {
        get
        {
            if(type == UnitNodeObjectType.Node)
            {
                return getXYByGGraph(_body2Node);
            }
            else if(type == UnitNodeObjectType.Sa)
            {
                return getXYByBone(_touch2Bone);
            }
            else
            {
                return Vector2.zero;
            }
        }
    }

    // size
    public virtual Vector2 sizeP1
    {
        get
        {
            if(type == UnitNodeObjectType.Node)
            {
                return getXYByGGraph(_body1Node);
            }
            else if(type == UnitNodeObjectType.Sa)
            {
                return getXYByBone(_size1Bone);
            }
            else
            {
                return Vector2.zero;
            }
        }
    }

    public virtual Vector2 sizeP2
    {
        get
        {
            if(type == UnitNodeObjectType.Node)
            {
                return getXYByGGraph(_body2Node);
            }
            else if(type == UnitNodeObjectType.Sa)
            {
                return getXYByBone(_size2Bone);
            }
            else
            {
                return Vector2.zero;
            }
        }
    }

    // ui
    public virtual Vector2 uiXY
    {
        get
        {
            if(type == UnitNodeObjectType.Node)
            {
                return getXYByGGraph(_body1Node);
            }
            else if(type == UnitNodeObjectType.Sa)
            {
                // Unlike the other getters, this returns coordinates local to _node rather than to
                // its parent, for placing UI inside the unit.
                return getUIXYByBone(_uiBone);
            }
            else
            {
                return Vector2.zero;
            }
        }
    }

    public virtual Vector2 shootP {
        get { return getShootP(0); }
    }

    public Vector2 getShootP(int index)
    {
        // With no shoot bones the node position is used; otherwise the index wraps, so with 3
        // bones index 4 gives bone 1.
        if(_shootBones.Count == 0)
        {
            return _node.xy;
        }
        int i = index % _shootBones.Count;
        return getXYByBone(_shootBones[i]);
    }

    private Dictionary<string, GMovieClip> _anis;

    public UnitNodeObject()
    {
        // _anis and _shootBones are created only here.
        _anis = new Dictionary<string, GMovieClip>();
        _shootBones = new ExtendList<Bone>();
    }

    public virtual void startWithUnit(Unit unit)
    {
        this.unit = unit;
        // Delegates with the unit's node, so unit.node has to exist already.
        startWithNode(this.unit.node);
    }

    public virtual void startWithNode(GComponent node)
    {
        _node = node;
        // Optional child; if it is absent the field stays null and playTouchAni does nothing.
        _touchEffectNode = (TouchEffectNode)_node.GetChild("touchEffectNode");
        if(type == UnitNodeObjectType.Node)
        {
            // A Node mode component needs the children body1 and body2 and the aniStatus
            // controller; a missing child makes asGraph fail on null.
            _body1Node = _node.GetChild("body1").asGraph;
            _body2Node = _node.GetChild("body2").asGraph;
            _aniController = _node.GetController("aniStatus");
        }
        else if(type == UnitNodeObjectType.Sa)
        {
            _saNode = _node.GetChild("saGraph").asGraph;
            // The saGraph's display object must be a SaWrapper, otherwise this cast throws.
            SaWrapper saWrapper = (SaWrapper)_saNode.displayObject;
            _sa = saWrapper.sa;
            _body1Bone = _sa.skeleton.FindBone("box1");
            _body2Bone = _sa.skeleton.FindBone("box2");
            _size1Bone = _sa.skeleton.FindBone("size1");
            _size2Bone = _sa.skeleton.FindBone("size2");
            _touch1Bone = _sa.skeleton.FindBone("touch1");
            _touch2Bone = _sa.skeleton.FindBone("touch2");
            _uiBone = _sa.skeleton.FindBone("ui");

            // The bones must be found first, since sizeBox reads size1 and size2; only the box's
            // extent is used here.
            _node.SetSize(sizeBox.size.x, sizeBox.size.y);

            // Puts the skeleton origin at the bottom centre of the resized node; a node 120 by 200
            // places it at (60, 200).
            _saNode.xy = new Vector2(_node.size.x / 2.0f, _node.size.y);

            if(isCenter)
            {
                _saNode.xy = new Vector2(_node.size.x / 2.0f, _node.size.y / 2.0f);
            }

            if(_touchEffectNode != null)
                _touchEffectNode.xy = new Vector2(_node.size.x / 2.0f, touchBox.size.y / 2.0f);

            // Names not found in the skeleton are skipped, so _shootBones may stay empty and
            // getShootP then falls back to the node position.
            foreach (string boneName in this.shootBoneStrings)
            {
                Bone shootBone = this._sa.skeleton.FindBone(boneName);
                if(shootBone != null)
                {
                    _shootBones.Add(shootBone);
                }
            }
        }
    }

    public virtual void stop()
    {
        // _anis and the touch, size and ui bones are not cleared here.
        unit = null;

        _node = null;

        _body1Node = null;
        _body2Node = null;
        _aniController = null;

        _saNode = null;
        _sa = null;
        _body1Bone = null;
        _body2Bone = null;

        _shootBones.Clear();
        // After this the list is gone, and only the constructor creates it, so a new object is
        // needed before startWithNode runs the Sa setup again.
        _shootBones = null;

        _touchEffectNode = null;
    }

    public float playHoldPrepareAni()
    {
        // The play helpers pass bare state keys; hold and run loop, while the others play once.
        return this.playAni("holdPrepare", false);
    }

    public float playHoldAni()
    {
        return this.playAni("hold");
    }

    public float playHoldOverAni()
    {
        return this.playAni("holdOver", false);
    }

    public float playAppearAni()
    {
        return this.playAni("appear", false);
    }

    public float playDisappearAni()
    {
        return this.playAni("disappear", false);
    }

    public float playDeadAni()
    {
        return this.playAni("dead", false);
    }

    public float playRunAni()
    {
        return this.playAni("run");
    }

    /// <summary>
    /// Returns the animation length in seconds, or 0 for other node types and missing clips.
    /// </summary>
    public float playAni(string key, bool repeat = true)
    {
        if(type == UnitNodeObjectType.Node)
        {
            return this.playMovieClipAni(key, repeat);
        }
        else if(type == UnitNodeObjectType.Sa)
        {
            // The subclass maps the bare key to a Spine animation name, and the result of
            // setAnimation is returned as the length.
            return _sa.setAnimation(getSaAnimationKey(key), repeat, 0, 0);
        }
        return 0;
    }

    public float playMovieClipAni(string key, bool repeat = true)
    {
        // The mapped key is both the controller page name and the child clip name, so the two must
        // match; a male human playing "run" uses "malerun".
        string newKey = getMovieClipKey(key);
        // The page switches before the clip lookup, so it changes even when the clip is missing
        // and 0 is returned.
        _aniController.selectedPage = newKey;
        GMovieClip ani = getMovieClip(newKey);
        if(ani == null) return 0;

        // All other cached clips are stopped and rewound before this one's play settings are
        // applied.
        playNowMovieClipAni(ani);

        ani.SetPlaySettings(0, -1, repeat ? -1 : 0, 0);
        // The duration comes from the subclass table by the mapped key; the base returns 0.
        return getMovieClipDuration(newKey);
    }

    public virtual string getMovieClipKey(string key)
    {
        return key;
    }

    public virtual float getMovieClipDuration(string key)
    {
        return 0;
    }
    
    /// <summary>
    /// Caches clips by key; a missing child gives null and is not cached, and the cast throws if
    /// the child is not a GMovieClip.
    /// </summary>
    protected GMovieClip getMovieClip(string key)
    {
        GMovieClip clip = null;
        if(!_anis.TryGetValue(key, out clip))
        {
            clip = (GMovieClip)_node.GetChild(key);
            if(clip != null)
                _anis[key] = clip;
        }
        return clip;
    }

    private void playNowMovieClipAni(GMovieClip ani)
    {
        ani.frame = 0;
        ani.playing = true;
        // Only clips already fetched through getMovieClip are in _anis, so a clip never looked up
        // is not stopped here.
        foreach(KeyValuePair<string, GMovieClip> dic in _anis)
        {
            if(dic.Value != ani)
            {
                dic.Value.playing = false;
                dic.Value.frame = 0;
            }
        }
    }
    
    public virtual string getSaAnimationKey(string key)
    {
        return key;
    }

    private TouchEffectNode _touchEffectNode;

    public void playTouchEffect(bool taptic = true, bool ani = true)
    {
        if(taptic)
        {
            // Fires the TapticEngine warning haptic before the visual effect.
            TapticEngine.TriggerWarning();
        }
        if(ani)
        {
            playTouchAni();
        }
    }

    public void playTouchAni()
    {
        if(_touchEffectNode == null) return ;
        _touchEffectNode.touchAni.Play();
    }

    public Vector2 getXYByGGraph(GGraph graph)
    {
        GComponent p = graph.parent;
        // When the parent uses its pivot as anchor, the pivot offset is removed: a parent 200 wide
        // with pivotX 0.5 and graph.x 150 gives x 50 before the transform into the coordinates of
        // _node's parent.
        float x = graph.x - (p.pivotAsAnchor ? p.pivotX * p.width : 0);
        float y = graph.y - (p.pivotAsAnchor ? p.pivotY * p.height : 0);

        return p.TransformPoint(new Vector2(x, y), _node.parent);
    }

    public Vector2 getXYByBone(Bone bone)
    {
        return getXYByBone(bone, this._sa.graph);
    }

    public Vector2 getXYByBone(Bone bone, GGraph node)
    {
        GComponent p = node.parent;
        // The bone's skeleton offset is added to the graph position, and WorldY is subtracted
        // because Spine's y axis points up while FairyGUI's points down.
        float x = node.x - (p.pivotAsAnchor ? p.pivotX * p.width : 0) + bone.WorldX;
        float y = node.y - (p.pivotAsAnchor ? p.pivotY * p.height : 0) - bone.WorldY;

        // The result is in _node.parent coordinates, so positions from units sharing one parent
        // can be compared directly.
        return p.TransformPoint(new Vector2(x, y), _node.parent);
    }

    public Vector2 getUIXYByBone(Bone bone)
    {
        // Same computation as getXYByBone on the skeleton's graph, but transformed into _node
        // itself.
        GObject t = this._sa.graph;
        GComponent p = t.parent;
        float x = t.x - (p.pivotAsAnchor ? p.pivotX * p.width : 0) + bone.WorldX;
        float y = t.y - (p.pivotAsAnchor ? p.pivotY * p.height : 0) - bone.WorldY;

        return p.TransformPoint(new Vector2(x, y), _node);
    }
}
