/*
 * Keeps one polygon collider on a BodyUnit in step with one Spine slot. A caller fills the public
 * fields, then calls updateFixture each frame; it drops the collider when the slot shows no region
 * image or an image that does not match the part name, and otherwise creates it or moves its
 * points at most once per 0.05 seconds. In continuous mode an existing collider is reshaped in
 * place, otherwise it is destroyed and rebuilt on every tick. The vertex buffers are borrowed from
 * a DataUtils pool in the constructor and handed back in stop, after which the object must not be
 * updated again.
 */
using System;
using UnityEngine;
using Spine.Unity;

/// <summary>
/// 部件
/// </summary>
public class SkeletonPartFixture
{
    private PolygonCollider2D collider; //  碰撞体
    public bool colliderExist; //  碰撞体是否存在
    public Spine.Slot slot;

    /// <summary>
    /// 单元
    /// </summary>
    public UnitNode unitNode;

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
    /// 碰撞体数据
    /// </summary>
    public string bodyUserData;

    /// <summary>
    /// 强制使用本地 userData，必须是碰撞体存在时运行一次，如果不存在时运行一次，会无效。骨骼更新时，会被重置为 null
    /// </summary>
    public string forceBodyUserData;

    /// <summary>
    /// 是否连续的
    /// </summary>
    public bool continuous;

    /// <summary>
    /// 当前延迟
    /// </summary>
    private float _currentDelay;

    /// <summary>
    /// 延迟
    /// </summary>
    private float _delay;
    private float[] _verts; //  顶点
    private Vector2[] _vectors;
    public float centerY { get; private set; }
    public float centerX { get; private set; }

    public SkeletonPartFixture()
    {
        this.collider = null;
        this.colliderExist = false;

        _delay = 0.05f;
        // Starting the timer at the full delay lets the first updateFixture pass the throttle and
        // build the collider at once instead of waiting 0.05 seconds.
        _currentDelay = _delay;

        // setColliderPointsLocal writes eight floats into the first buffer and four points into
        // the second, so the pooled arrays need at least those sizes.
        _verts = SingletonData<DataUtils>.Instance.popSkeletonVerts();
        _vectors = SingletonData<DataUtils>.Instance.popSkeletonVectors();
    }

    //  创建碰撞体
    public void createFixture(string userData)
    {
        // Guards against a second collider for the same slot; callers that need a fresh shape call
        // deleteFixture first.
        if (colliderExist)
        {
            return;
        }

        PolygonCollider2DShape shape = new PolygonCollider2DShape();
        // The user data passed here is fixed at creation, so a changed forceBodyUserData only
        // reaches the collider when it is next rebuilt.
        collider = unit.createFixture(shape, userData);

        colliderExist = true;

        //  更新碰撞体
        this.updateFixtureTransform();
    }

    /// <summary>
    /// 更新碰撞体的变换
    /// </summary>
    public void updateFixtureTransform()
    {
        //  碰撞体点更新
        this.setColliderPointsLocal(collider);
    }

    /// <summary>
    /// 更新碰撞体
    /// </summary>
    public void updateFixture(float dt)
    {
        //  检查插槽
        if (slot.Attachment == null || !(slot.Attachment is Spine.RegionAttachment))
        {
            //  删除碰撞体
            this.deleteFixture();
            return;
        }

        // The slot check above runs on every call, so a vanished image drops the collider without
        // waiting out the throttle.
        _currentDelay += dt;
        if (_currentDelay < _delay)
        {
            return;
        }
        _currentDelay = 0;

        // The body data follows the slot's current image; an image that matches no part name gets
        // no collider.
        this.bodyUserData = this.getBodyUserData();
        if (this.bodyUserData == null)
        {
            this.deleteFixture();
            return;
        }

        string userData = this.bodyUserData;
        // Forced user data wins over the name-derived value only at creation time; a continuous
        // collider that already exists keeps its old data.
        if (this.forceBodyUserData != null)
        {
            userData = this.forceBodyUserData;
        }

        if (continuous)
        {
            if (colliderExist)
            {
                //  碰撞体点更新
                this.updateFixtureTransform();
            }
            else
            {
                //  创建碰撞体
                createFixture(userData);
            }
        }
        else
        {
            //  删除碰撞体
            this.deleteFixture();
            //  创建碰撞体
            createFixture(userData);
        }
    }

    //  删除碰撞体
    public void deleteFixture()
    {
        // Deleting when no collider exists does nothing, which lets updateFixture call it freely.
        if (!colliderExist)
        {
            return;
        }

        // Without a unit, only the Unity component is destroyed.
        if (unit != null)
        {
            unit.deleteFixture(collider);
        }

        //  删除碰撞体
        UnityEngine.Object.DestroyImmediate(collider);
        collider = null;
        colliderExist = false;
    }

    /// <summary>
    /// 是否需要创建碰撞体
    /// </summary>
    /// <param name="baseName"></param>
    /// <param name="checkName"></param>
    /// <returns></returns>
    public static string getBodyUserData(string baseName, string checkName)
    {
        // Matches a slot image name against the part name: with base name polygon, polygon and
        // images/polygon give Body, polygonUseless and images/polygonUseless give Other, and
        // polygonArm or arm give null. The Contains test rejects unrelated names before the exact
        // comparisons.
        if (!checkName.Contains(baseName))
        {
            return null;
        }

        if (StringConvert.equals(checkName, baseName))
        {
            return Lowercase.Body;
        }

        string imgName = "images/" + baseName;
        if (StringConvert.equals(checkName, imgName))
        {
            return Lowercase.Body;
        }

        string uselessImgName = "images/" + baseName + "Useless";
        if (StringConvert.equals(checkName, uselessImgName))
        {
            return Lowercase.Other;
        }

        string uselessName = baseName + "Useless";
        if (StringConvert.equals(checkName, uselessName))
        {
            return Lowercase.Other;
        }

        return null;
    }

    //  获取碰撞体数据
    private string getBodyUserData()
    {
        return getBodyUserData(this.name, slot.Attachment.Name);
    }

    //  设置碰撞器点
    private void setColliderPointsLocal(PolygonCollider2D collider)
    {
        // A region attachment is a quad, so four corners are read as eight floats in x,y pairs.
        int count = 4;
        Vector2[] vectors = _vectors;
        float[] verts = _verts;
        float x = 0, y = 0;
        SkeletonAnimation sa = this.sa;
        BodyUnit unit = this.unit;
        ((Spine.RegionAttachment)slot.Attachment).ComputeWorldVertices(slot.Bone, verts, 0, 2);
        for (int i = 0; i < count; i++)
        {
            // Corners come out in the skeleton's space; they are taken through the
            // SkeletonAnimation transform to world space and then into the unit's local space,
            // where the collider lives.
            Vector3 pos = sa.transform.TransformPoint(verts[i * 2], verts[i * 2 + 1], 0); //  局部转世界
            pos = unit.gameObject.transform.InverseTransformPoint(pos); //  世界转局部
            vectors[i] = new Vector2(pos.x, pos.y);
            x += pos.x;
            y += pos.y;
        }
        collider.SetPath(0, vectors);
        // The center is the plain average of the four corners: a square at (0,0),(2,0),(2,2),(0,2)
        // gives (1,1). SkeletonPartGroup averages these per-part centers.
        this.centerX = x / count;
        this.centerY = y / count;
    }

    public void stop()
    {
        // Deleting runs before unit is cleared so the unit can still release the collider.
        this.deleteFixture();

        unit = null;
        unitNode = null;
        sa = null;
        slot = null;

        // The buffers go back to the pool and are nulled here, so this object cannot be reused
        // after stop.
        SingletonData<DataUtils>.Instance.pushSkeletonVerts(_verts, true);
        _verts = null;

        SingletonData<DataUtils>.Instance.pushSkeletonVectors(_vectors, true);
        _vectors = null;
    }
}
