/*
 * Builds and drives one SkeletonPartFixture for every slot of a SkeletonAnimation whose region
 * image matches the group name, and averages their collider centers. The status setter is the
 * state machine: Prepare builds parts at once and moves to Stay if any were found, Stay rechecks
 * every 0.1 seconds and falls back to Prepare once no part holds a collider, and Over tears the
 * parts down. update advances the timer, updates every part and then refreshes the center that
 * getCenter returns. The part list is borrowed from a DataUtils pool and returned in stop.
 */
using UnityEngine;
using Spine.Unity;

/// <summary>
/// 分组
/// </summary>
public class SkeletonPartGroup
{
    private UnitNode _unitNode;

    /// <summary>
    /// 骨骼
    /// </summary>
    public SkeletonAnimation sa;

    /// <summary>
    /// 碰撞体单位
    /// </summary>
    public BodyUnit unit;

    /// <summary>
    /// 名称
    /// </summary>
    public string name;

    /// <summary>
    /// 强制使用本地 userData，必须是碰撞体存在时运行一次，如果不存在时运行一次，会无效。骨骼更新时，会被重置为 null
    /// </summary>
    public string forceBodyUserData;

    /// <summary>
    /// 是否连续的
    /// </summary>
    public bool continuous;

    /// <summary>
    /// 部件
    /// </summary>
    private ExtendList<SkeletonPartFixture> _parts;

    /// <summary>
    /// 当前延迟
    /// </summary>
    private float _currentDelay;

    /// <summary>
    /// 延迟
    /// </summary>
    private float _delay;

    /// <summary>
    /// 准备时间
    /// </summary>
    public float prepareTime;

    /// <summary>
    /// unit node
    /// </summary>
    public UnitNode unitNode
    {
        get { return _unitNode; }
        set
        {
            _unitNode = value;
            // Pushes the node to existing parts; parts built later copy it in createParts.
            foreach (SkeletonPartFixture item in _parts.ToArray)
            {
                item.unitNode = unitNode;
            }
        }
    }

    /// <summary>
    /// 状态
    /// </summary>
    private SkeletonPartGroupStatus _status;
    public SkeletonPartGroupStatus status
    {
        get { return _status; }
        // Every assignment restarts the timer, including re-assigning the same state, which Stay
        // uses to schedule its next check.
        set
        {
            _status = value;
            _currentDelay = 0;

            if (_status == SkeletonPartGroupStatus.Prepare)
            {
                // _delay takes prepareTime as it is when Prepare is set, so a later prepareTime
                // change only applies at the next Prepare.
                _delay = prepareTime; //  这个延迟应该足够长 让骨骼动起来
                // Parts are built immediately here; the delay only governs when update tries
                // Prepare again if nothing matched.
                createParts(); //  创建部件

                //  如果没有碰撞体 不做任何事情
                if (_parts.Count == 0)
                {
                    // With no matching slot the group stays in Prepare and update retries after
                    // _delay.
                    return;
                }

                //  长期执行更新逻辑
                status = SkeletonPartGroupStatus.Stay;
            }
            else if (_status == SkeletonPartGroupStatus.Stay)
            {
                _delay = 0.1f; //  这个延迟应该长一点，因为执行频率低
            }
            else if (_status == SkeletonPartGroupStatus.Over)
            {
                deleteParts();
            }
        }
    }

    public SkeletonPartGroup()
    {
        _parts = SingletonData<DataUtils>.Instance.popSaPartFixture();
        this.forceBodyUserData = null;
    }

    //  创建部件
    private void createParts()
    {
        // Parts are built only once; a retry rebuilds only after deleteParts has emptied the list.
        // Without a SkeletonAnimation nothing is built.
        if (this.sa == null || _parts.Count > 0)
        {
            return;
        }

        //  检查插槽
        foreach (Spine.Slot item in sa.skeleton.DrawOrder)
        {
            // DrawOrder gives every slot of the skeleton; only those showing a region image can
            // produce a quad collider.
            if (item.Attachment == null || !(item.Attachment is Spine.RegionAttachment))
            {
                continue;
            }

            string userData = SkeletonPartFixture.getBodyUserData(this.name, item.Attachment.Name);
            if (userData == null)
            {
                continue;
            }

            SkeletonPartFixture part = new SkeletonPartFixture();
            part.continuous = this.continuous;
            part.name = this.name;
            part.unit = this.unit;
            part.unitNode = this.unitNode;
            part.slot = item;
            part.sa = this.sa;
            // The part starts with its own throttle already elapsed, so its first updateFixture
            // creates the collider.
            part.bodyUserData = userData;
            part.forceBodyUserData = this.forceBodyUserData;

            _parts.Add(part);
        }
    }

    //  更新数据
    public void update(float dt)
    {
        //  是否准备状态
        if (_status == SkeletonPartGroupStatus.Prepare)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                status = SkeletonPartGroupStatus.Prepare;
            }
        }
        else if (_status == SkeletonPartGroupStatus.Stay)
        {
            _currentDelay += dt;
            if (_currentDelay >= _delay)
            {
                //  碰撞体是否都为 false
                bool allNotExist = true;
                // Any one existing collider keeps the group in Stay; when none remain, parts are
                // stopped and Prepare rescans the skeleton at once, which picks up slots whose
                // images changed.
                foreach (SkeletonPartFixture part in _parts.ToArray)
                {
                    if (part.colliderExist)
                    {
                        allNotExist = false;
                        break;
                    }
                }

                if (allNotExist)
                {
                    deleteParts();
                    status = SkeletonPartGroupStatus.Prepare;
                }
                else
                {
                    status = SkeletonPartGroupStatus.Stay;
                }
            }
        }

        // Parts update every frame whatever the state; each applies its own 0.05 second throttle.
        foreach (SkeletonPartFixture part in _parts.ToArray)
        {
            part.updateFixture(dt);
        }

        this.updateCenter();
    }

    //  删除部件
    private void deleteParts()
    {
        foreach (SkeletonPartFixture part in _parts.ToArray)
        {
            part.stop();
        }

        _parts.Clear();
    }

    //  更新碰撞体数据
    public void updateUserBody(string userData)
    {
        // Existing parts get the value now, and storing it on the group passes it to parts built
        // later. A part that already holds a continuous collider keeps its old data until the
        // collider is rebuilt.
        foreach (SkeletonPartFixture part in _parts.ToArray)
        {
            part.forceBodyUserData = userData;
        }

        this.forceBodyUserData = userData;
    }

    /// <summary>
    /// 获取中心点
    /// </summary>
    /// <returns></returns>
    public Vector3 getCenter()
    {
        return _center;
    }

    private Vector3 _center;
    private void updateCenter()
    {
        int count = 0;
        float x1 = 0f, y1 = 0f;
        Vector3 center;
        foreach (SkeletonPartFixture part in _parts.ToArray)
        {
            if (part.colliderExist)
            {
                count++;
                x1 += part.centerX;
                y1 += part.centerY;
            }
        }

        // The averaged part center is an offset added to the unit's body center: part centers
        // (1,2) and (3,4) with body center (10,0) give (12,3). With no collider the body center is
        // used alone, and z is 0 in the averaged case.
        center = unit.bodyCenter;
        if (count == 0)
        {
            _center = center;
        }
        else
        {
            _center = new Vector3(center.x + x1 / count, center.y + y1 / count);
        }
    }

    public void stop()
    {
        // Over stops every part first; unitNode is cleared before _parts is nulled because its
        // setter walks the list.
        this.status = SkeletonPartGroupStatus.Over;

        unit = null;
        unitNode = null;
        sa = null;

        SingletonData<DataUtils>.Instance.pushSaPartFixture(_parts, true);
        _parts = null;
    }
}
