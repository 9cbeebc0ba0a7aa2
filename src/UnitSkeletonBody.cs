/*
 * Keeps one SkeletonPartGroup per SkeletonAnimation of a BodyUnit and forwards frame updates to
 * them. name, continuous and prepareTime are copied into each group as it is added, and the
 * unitNode and prepareTime setters also push new values into existing groups. getCenter reports
 * the first group's averaged collider center. The group list is borrowed from a DataUtils pool and
 * handed back in removeAllGroup, after which this object cannot be used.
 */
using Spine.Unity;
using UnityEngine;

/// <summary>
/// 可骨骼动画的状态 body 供 unit 使用
/// </summary>
public class UnitSkeletonBody
{
    private ExtendList<SkeletonPartGroup> _groups;
    public BodyUnit unit;
    private UnitNode _unitNode;
    public SkeletonPartGroup _firstGroup;

    public string name;
    public bool isPause;
    public bool continuous; //  开启时，fixture 创建后会主动更新 fixture.transform，否则，fixture 会被重建
    private float _prepareTime;

    public UnitNode unitNode
    {
        get { return _unitNode; }
        set
        {
            _unitNode = value;
            foreach (SkeletonPartGroup item in _groups.ToArray)
            {
                // When the assigned node tests false, groups fall back to the unit's own node.
                item.unitNode = _unitNode ? this.unitNode : unit.unitNode;
            }
        }
    }

    //  准备时间
    public float prepareTime
    {
        get { return _prepareTime; }
        set
        {
            _prepareTime = value;

            foreach (SkeletonPartGroup item in _groups.ToArray)
            {
                item.prepareTime = _prepareTime;
            }
        }
    }

    public UnitSkeletonBody()
    {
        _groups = SingletonData<DataUtils>.Instance.popSaPartGroup();
        this.isPause = false;
        this.continuous = true;
        this.name = "polygon";
        // Set after the pool list is taken, because the setter walks _groups.
        this.prepareTime = 0.5f;
    }

    public UnitSkeletonBody(BodyUnit unit) : this()
    {
        this.unit = unit;
    }

    //  添加骨骼组
    public void addGroup(SkeletonAnimation sa)
    {
        if (sa == null)
        {
            return;
        }

        // A SkeletonAnimation already tracked is ignored, so each one has at most one group.
        if (!IntConvert.isNotFound(_groups.FindIndex((s) =>
        {
            return s.sa == sa;
        })))
        {
            return;
        }

        SkeletonPartGroup group = new SkeletonPartGroup();
        group.unit = unit;
        group.unitNode = this.unitNode ? this.unitNode : unit.unitNode;
        group.sa = sa;
        group.name = this.name;
        group.continuous = this.continuous;
        // Status is set before prepareTime, so Prepare builds parts at once with the group's
        // prepareTime still 0; if nothing matched, the next update re-enters Prepare, which then
        // waits the copied prepareTime.
        group.status = SkeletonPartGroupStatus.Prepare;
        group.prepareTime = this.prepareTime;

        _groups.Add(group);
        _firstGroup = _groups.Count > 0 ? _groups[0] : null;
    }

    //  移除骨骼组
    public void removeGroup(SkeletonAnimation sa)
    {
        int index = _groups.FindIndex((s) =>
        {
            return s.sa == sa;
        });

        if (IntConvert.isNotFound(index))
        {
            return;
        }

        _groups[index].stop();
        _groups.RemoveAt(index);
        _firstGroup = _groups.Count > 0 ? _groups[0] : null;
    }

    //  更新数据
    public void update(float dt)
    {
        if (this.isPause)
        {
            return;
        }

        // Groups pause while the unit's node is hidden, so their timers do not advance.
        if (!unit.node.visible)
        {
            return;
        }

        foreach (SkeletonPartGroup group in _groups.ToArray)
        {
            group.update(dt);
        }

        unit.centerOfMass = Vector2.zero;
    }

    //  所有分组创建
    public void createAllGroupParts()
    {
        foreach (SkeletonPartGroup group in _groups.ToArray)
        {
            group.status = SkeletonPartGroupStatus.Prepare;
        }
    }

    //  所有分组删除
    public void deleteAllGroupParts()
    {
        foreach (SkeletonPartGroup group in _groups.ToArray)
        {
            group.status = SkeletonPartGroupStatus.Over;
        }
    }

    //  移除所有分组
    public void removeAllGroup()
    {
        //  移除分组
        foreach (SkeletonPartGroup item in _groups.ToArray)
        {
            item.stop();
        }
        // The list is cleared before unit is nulled, so the unitNode setter below finds no groups
        // and never reads unit.
        _groups.Clear();
        _firstGroup = null;

        unit = null;
        unitNode = null;

        SingletonData<DataUtils>.Instance.pushSaPartGroup(_groups, true);
        _groups = null;
    }

    //  根据骨骼创建部件
    public void updateUserBody(SkeletonAnimation sa, string userData)
    {
        foreach (SkeletonPartGroup group in _groups.ToArray)
        {
            if (group.sa == sa)
            {
                group.updateUserBody(userData);
                // Only the first group for that SkeletonAnimation is updated, which is the only
                // one since addGroup rejects duplicates.
                return;
            }
        }
    }

    //  获取中心点
    public Vector3 getCenter()
    {
        if (this.isPause || _groups.Count == 0)
        {
            return unit.bodyCenter;
        }

        // Only the first group counts; with several SkeletonAnimations the others do not affect
        // the center.
        return _firstGroup.getCenter();
    }
}
