/*
 * Adds a Unity Rigidbody2D and a set of 2D colliders to a Unit, caches velocity and angular
 * velocity next to the body, and turns physics callbacks into calls to named handler methods.
 * Creation follows Unit.createNow: Awake builds the collider and delegate tables, createBody adds
 * the Rigidbody2D and then lets subclasses add fixtures, and createExtraParts attaches a UnitNode
 * that forwards callbacks here. For each contact phase, DataUtils maps the other unit's unitType
 * to a method name, which is resolved once by reflection and cached as a delegate. Teardown
 * through deleteNow detaches the forwarder, destroys colliders and body, and then hands the append
 * list back to DataUtils.
 */
using System.Collections.Generic;
using System.Reflection;
using EducationUI;
using FairyGUI;
using GameLib.NotificationCenter;
using UnityEngine;
using Color = UnityEngine.Color;

public class BodyUnit : Unit
{
    /// <summary>
    /// Cached copy of the last velocity set; the getter returns it even when no body exists, and
    /// the setter pushes it to the body only when one does.
    /// </summary>
    private Vector2 _velocity = Vector2.zero;
    private Vector2 _position = Vector2.zero;
    /// <summary>
    /// Kept in step with body by the body setter, so code can test for a body without a null check.
    /// </summary>
    public bool bodyExist;
    private Rigidbody2D _body;
    private float _angularVelocity;
    /// <summary>
    /// Forwarder component on the node's GameObject that relays Unity physics messages to this
    /// unit; set up in createExtraParts and detached in deleteExtraParts.
    /// </summary>
    public UnitNode unitNode;

    /// <summary>
    /// The six trigger and collision entry points are called by UnitNode; each one wraps the other
    /// collider in a Contact and routes it to the begin, presolve or end phase.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D other)
    {
        OnBeginContact(new Contact(this, other));
    }

    public void OnTriggerStay2D(Collider2D other)
    {
        OnPresolveContact(new Contact(this, other));
    }

    public void OnTriggerExit2D(Collider2D other)
    {
        OnEndContact(new Contact(this, other));
    }

    public void OnCollisionEnter2D(Collision2D coll)
    {
        OnBeginContact(new Contact(this, coll));
    }

    public void OnCollisionStay2D(Collision2D coll)
    {

        OnPresolveContact(new Contact(this, coll));
    }


    public void OnCollisionExit2D(Collision2D coll)
    {
         OnEndContact(new Contact(this, coll));
    }

    private void OnBeginContact(Contact contact)
    {
        // DataUtils chooses the handler name from the other unit's unitType, so the same collider
        // can run different methods depending on what it touched.
        OnContact(SingletonData<DataUtils>.Instance.getBeginContact(contact.otherUnit.unitType), contact);
    }

    private void OnPresolveContact(Contact contact)
    {
        OnContact(SingletonData<DataUtils>.Instance.getPresolveContact(contact.otherUnit.unitType), contact);
    }

    private void OnEndContact(Contact contact)
    {
        OnContact(SingletonData<DataUtils>.Instance.getEndContact(contact.otherUnit.unitType), contact);
    }



    private void OnContact(string methodString, Contact contact)
    {
        invokeContact(methodString, contact);
    }

    /// <summary>
    /// Caches keyed by method name; a null entry is stored too, so a name with no matching method
    /// costs only one reflection lookup.
    /// </summary>
    private Dictionary<string, System.Action> _delegates0 = null;
    private Dictionary<string, System.Action<object>> _delegates1 = null;
    private Dictionary<string, System.Action<Contact>> _contactDelegates = null;

    /// <summary>
    /// Must run before invokeContact or invokeMethod, because both read these dictionaries; Awake
    /// calls it.
    /// </summary>
    private void OnInitDelegate()
    {
        _delegates0 = new Dictionary<string, System.Action>();
        _delegates1 = new Dictionary<string, System.Action<object>>();
        _contactDelegates = new Dictionary<string, System.Action<Contact>>();
    }

    /// <summary>
    /// On the first call for a name, the method is found through DataUtils.getMethod and bound to
    /// this instance as an Action&lt;Contact&gt;; later calls reuse the cached delegate, and a name
    /// that resolved to nothing is silently skipped.
    /// </summary>
    public void invokeContact(string func, Contact contact)
    {
        System.Action<Contact> handler = null;

        if (_contactDelegates.TryGetValue(func, out handler) == false)
        {
            MethodInfo methodInfo = DataUtils.getMethod(this, func, true);
            if (methodInfo != null)
                handler = System.Delegate.CreateDelegate(typeof(System.Action<Contact>), this, methodInfo) as System.Action<Contact>;
            _contactDelegates[func] = handler;
        }
        handler?.Invoke(contact);
    }

    /// <summary>
    /// Chooses the cache by argument count: null or empty uses a no-argument Action, one argument
    /// uses Action&lt;object&gt;, and two or more return false without any lookup. Returns true
    /// only when a handler was found and called.
    /// </summary>
    public bool invokeMethod(string func, object[] ps = null)
    {
        bool result = false;
        if (ps == null || ps.Length == 0)
        {
            var handler = getDelegate0(func, ps);
            if (handler != null)
            {
                handler();
                result = true;
            }
        }
        else if (ps.Length == 1)
        {
            var handler1 = getDelegate1(func, ps);
            if (handler1 != null)
            {
                handler1(ps[0]);
                result = true;
            }
        }


        return result;
    }

    private System.Action getDelegate0(string func, object[] ps)
    {
        return getDelegate<System.Action>(func, ps, _delegates0);
    }

    private System.Action<object> getDelegate1(string func, object[] ps)
    {
        return getDelegate<System.Action<object>>(func, ps, _delegates1);
    }

    /// <summary>
    /// The cache key is the name alone, so the arguments passed on the first call for a name decide
    /// which method is bound for every later call. The method found must match T's signature, or
    /// Delegate.CreateDelegate throws.
    /// </summary>
    private T getDelegate<T>(string func, object[] ps, Dictionary<string, T> delegates) where T : class
    {
        T handler = null;
        if (delegates.TryGetValue(func, out handler) == false)
        {
            MethodInfo methodInfo = DataUtils.getMethod(this, func, ps);
            if (methodInfo != null)
                handler = System.Delegate.CreateDelegate(typeof(T), this, methodInfo) as T;
            delegates[func] = handler;
        }
        return handler;
    }


    /// <summary>
    /// Builds colliders from the node's direct GGraph children: a name containing the polygon
    /// marker becomes a box, a name containing the circle marker becomes a circle, and every other
    /// child is ignored. The polygon test runs first, so a name containing both markers becomes a
    /// box. Half of the graph's size is passed as the extent or radius.
    /// </summary>
    public void createFixtureByNode()
    {
        if (node == null)
            return;
        foreach (GObject g in node.GetChildren())
        {
            GGraph graph = g as GGraph;
            if (graph != null)
            {
                if (graph.name.Contains(Lowercase.Polygon))
                {
                    float width = graph.size.x * 0.5f;
                    float height = graph.size.y * 0.5f;

                    var graphxy = graph.xy;
                    // FairyGUI's y axis points down and Unity's points up, so OffsetRateY of -1
                    // flips it: a graph at (30, 20) gives an offset of (30, -20).
                    Vector2 offset = new Vector2(graphxy.x * BodyUnitFixture.OffsetRateX,
                        graphxy.y * BodyUnitFixture.OffsetRateY);

                    var shape = new PolygonCollider2DShape(width, height, offset,
                        FloatConvert.toRadian(graph.rotation) * -1);

                    createFixture(shape);
                }
                else if (graph.name.Contains(Lowercase.Circle))
                {
                    float radius = graph.size.x * 0.5f;

                    var graphxy = graph.xy;
                    Vector2 offset = new Vector2(graphxy.x * BodyUnitFixture.OffsetRateX,
                        graphxy.y * BodyUnitFixture.OffsetRateY);
                    var shape = new CircleCollider2DShape(radius, offset);
                    createFixture(shape);
                }
            }
        }
    }


    public virtual void setBodyPosition(Vector3 position)
    {
        // Writes through the position property, which moves the node.
        this.position = position;
    }

    public virtual void resetBodyPosition(Vector3 position)
    {
        setBodyPosition(position);
    }

    public virtual void resetRadian(float radian)
    {
    }

    private void setBodyVelocity(Vector2 vel)
    {
        // Both overloads pass the components through the MP conversions before assigning, so the
        // velocity setter always receives converted values.
        velocity = Vector2Convert.toMP(vel);
    }

    private void setBodyVelocity(float x, float y)
    {
        velocity = new Vector2(FloatConvert.toMP(x), FloatConvert.toMP(y));
    }

    /// <summary>
    /// Applies force to the Rigidbody2D directly and bypasses the _velocity cache, so the velocity
    /// getter does not show the change; body must already exist.
    /// </summary>
    public void setImpulse(Vector2 impulse)
    {
        body.AddForce(impulse, ForceMode2D.Impulse);
    }

    public virtual void updateLinearVelocity(Vector2 speed)
    {
        setBodyVelocity(speed);
    }

    /// <summary>
    /// Turns a polar speed into components: speed 5 at radian 0 gives (5, 0), and at π/2 gives
    /// about (0, 5).
    /// </summary>
    public virtual void updateLinearVelocity(float speed, float radian)
    {
        float x = Mathf.Cos(radian) * speed;
        float y = Mathf.Sin(radian) * speed;
        setBodyVelocity(x, y);
    }

    public virtual void updateLinearVelocity(float speed, Vector2 targetVec)
    {
        // The heading points from bodyCenter toward targetVec, so the body moves straight at the
        // target at the given speed.
        float radian = Vector2Convert.radian(bodyCenter, targetVec);


        float x = Mathf.Cos(radian) * speed;
        float y = Mathf.Sin(radian) * speed;
        setBodyVelocity(x, y);
    }

    /**
     * 清除速度
     */
    public virtual void removeLinearVelocity()
    {
        updateLinearVelocity(Vector2.zero);
    }

    /**
     * 删除所有fixture
     */
    public virtual void destroyAllFixtures(bool deleteAll = true)
    {
        // A new table is built instead of removing entries during the loop, because changing a
        // Dictionary while enumerating it throws. With deleteAll false, only colliders listed in
        // appendColliderTable survive.
        var keepColliders = new Dictionary<Collider2D, string>();
        foreach (var deleteCollider in colliderTable)
        {
            var collider = deleteCollider.Key;
            bool needDeleteThisCollider = true;
            if (!deleteAll)
            {
                needDeleteThisCollider = !appendColliderTable.Contains(collider);
            }

            if (needDeleteThisCollider)
                GameObject.DestroyImmediate(collider);
            else
                keepColliders[collider] = deleteCollider.Value;
        }

        // Kept colliders stay in the table, so a later delete still finds them.
        colliderTable = keepColliders;

        if (deleteAll)
            appendColliderTable.Clear();
    }

    /// <summary>
    /// Destroys every collider no matter what appendColliderTable holds, then empties both tables.
    /// </summary>
    public virtual void forceDestroyAllFixtures()
    {
        foreach (var deleteCollider in colliderTable)
        {
            GameObject.DestroyImmediate(deleteCollider.Key);
        }

        colliderTable.Clear();
        appendColliderTable.Clear();
    }

    /// <summary>
    /// With keys null every collider is switched; otherwise only colliders whose userData tag
    /// appears in keys are switched.
    /// </summary>
    public void updateFixturesSensor(bool sensor, List<string> keys = null)
    {
        foreach (var entry in colliderTable)
        {
            Collider2D collider = entry.Key;
            string key = entry.Value;

            if (keys != null && keys.Contains(key) == false)
            {
                continue;
            }

            collider.isTrigger = sensor;
        }
    }

    public virtual void updateAngularVelocity(float speed)
    {
        // The speed goes through FloatConvert.toAngle before reaching the angularVelocity setter.
        angularVelocity = FloatConvert.toAngle(speed);
    }


    public virtual void removeAngularVelocity()
    {
        updateAngularVelocity(0);
    }

    public virtual void updateScaleX(float scaleRate)
    {
        updateScaleX(scaleRate, node);
    }

    /// <summary>
    /// Keeps the magnitude of the current scale and takes sign and factor from scaleRate: a scaleX
    /// of 2 with rate -1 gives -2, which mirrors the node.
    /// </summary>
    public virtual void updateScaleX(float scaleRate, GComponent node)
    {
        float scaleX = node.scaleX;
	    scaleX = scaleRate * Mathf.Abs(scaleX);
	    node.scaleX = scaleX;
    }

    public virtual void updateScaleY(float scaleRate)
    {
        float scaleY = node.scaleY;
        scaleY = scaleRate * Mathf.Abs(scaleY);
        node.scaleY = scaleY;
    }

    public virtual void updateScaleXByLinearVelocity()
    {
        updateScaleXByLinearVelocity(Mathf.Epsilon);
    }

    /// <summary>
    /// vel.x / |vel.x| is always ±1, so the node faces along its horizontal motion; for example,
    /// vel.x = -3 gives updateScaleX(-1). A horizontal speed at or below rate leaves the facing
    /// unchanged.
    /// </summary>
    public virtual void updateScaleXByLinearVelocity(float rate)
    {
        var vel = velocity;
        if (Mathf.Abs(vel.x) > rate)
            updateScaleX(vel.x / Mathf.Abs(vel.x));
    }

    public virtual void updateScaleByScale(float scale)
    {
    }

    /// <summary>
    /// Maps each collider to its userData tag; updateFixturesSensor filters on this tag and the
    /// destroy methods walk this table.
    /// </summary>
    public Dictionary<Collider2D, string> colliderTable { get; private set; }
    /// <summary>
    /// Colliders created with append set; destroyAllFixtures(false) keeps them. The list is taken
    /// from DataUtils in Awake and handed back in OnDestroy.
    /// </summary>
    public ExtendList<Collider2D> appendColliderTable { get; private set; }

    public virtual Rigidbody2D body
    {
        get { return _body; }
        // Setting null also clears bodyExist.
        set
        {
            _body = value;
            bodyExist = _body != null;
        }
    }

    public virtual RigidbodyType2D bodyType
    {
        get { return RigidbodyType2D.Static; }
        set { if (bodyExist) body.bodyType = value; }
    }

    protected float angularVelocity
    {
        get { return _angularVelocity; }
        // On a non-static body, a zero angular velocity also freezes rotation and a non-zero one
        // unfreezes it, so stopping the spin also locks the body against rotation from collisions.
        set
        {
            _angularVelocity = value;
            if (bodyExist)
            {
                if (body.bodyType != RigidbodyType2D.Static)
                {
                    body.freezeRotation =
                        FloatConvert.isAbsZero(_angularVelocity);
                }

                body.angularVelocity = _angularVelocity;
            }
        }
    }

    public Vector2 velocity
    {
        get { return _velocity; }
        set
        {
            _velocity = value;
            if (bodyExist)
            {
                body.velocity = _velocity;
            }
        }
    }

    public Vector2 centerOfMass
    {
        set { if (bodyExist) body.centerOfMass = value; }
    }

    public virtual Vector3 bodyCenter
    {
        get { return position; }
    }

    protected virtual float mass
    {
        get { return 1; }
    }

    protected virtual float gravityScale
    {
        get { return 0; }
    }

    public virtual string unitType
    {
        get { return "Unit"; }
    }


    protected virtual bool sensor
    {
        get { return true; }
    }

    protected virtual int unitLayer
    {
        get { return UnitLayer.ControlBody; }
    }

    public virtual Vector2 position
    {
        // The getter reads node.xy and returns zero when there is no node; the setter also records
        // _position.
        get
        {
            if (nodeExist == false)
                return Vector2.zero;
            return node.xy;
        }
        set
        {
            if (nodeExist)
            {
                node.xy = value;
            }

            _position = value;
        }
    }

    public GameObject gameObject
    {
        get { return nodeExist == false ? null : node.displayObject.gameObject; }
    }

    /// <summary>
    /// Runs from createNow before createBody, so the collider tables exist when fixtures are added.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        colliderTable = new Dictionary<Collider2D, string>();
        appendColliderTable = SingletonData<DataUtils>.Instance.popCollider2D();
        OnInitDelegate();
    }

    protected override void prepareCreate()
    {
        base.prepareCreate();
    }

    protected override void createNode()
    {
        base.createNode();
    }

    protected override void createExtraParts()
    {
        base.createExtraParts();

        if (nodeExist)
        {
            // Reuses a UnitNode already on the GameObject rather than adding a second forwarder.
            unitNode = gameObject.GetComponent<UnitNode>();
            if (unitNode == null)
            {
                unitNode = gameObject.AddComponent<UnitNode>();
            }

            unitNode.unit = this;
        }
    }

    /// <summary>
    /// Returns early when a body exists, so creation runs once; createFixture is the hook where
    /// subclasses add colliders after the body is in place.
    /// </summary>
    protected override void createBody()
    {
        if (bodyExist)
            return;
        body = createBody(gameObject);
        createFixture();
    }

    /// <summary>
    /// Never-sleep mode, zero drag and a fixed mass mean a velocity stays as set until code changes
    /// it; rotation starts frozen on non-static bodies.
    /// </summary>
    protected Rigidbody2D createBody(GameObject go)
    {
        var body = go.AddComponent<Rigidbody2D>();
        body.bodyType = bodyType;

        if (body.bodyType != RigidbodyType2D.Static)
        {
            body.freezeRotation = true;
        }

        body.gravityScale = gravityScale;
        body.sleepMode = RigidbodySleepMode2D.NeverSleep;
        body.drag = 0;
        body.angularDrag = 0;
        body.useAutoMass = false;
        body.mass = mass;
        return body;
    }

    protected virtual void createFixture()
    {
    }

    /// <summary>
    /// The sensor property decides whether the collider is a trigger; with append set, the collider
    /// is also listed so destroyAllFixtures(false) keeps it.
    /// </summary>
    public virtual PolygonCollider2D createFixture(PolygonCollider2DShape shape, string userData,
        GameObject go, bool append = false)
    {
        var collider = go.AddComponent<PolygonCollider2D>();
        collider.isTrigger = sensor;
        collider.SetPath(0, shape.points);
        collider.offset = shape.offset;
        colliderTable[collider] = userData;
        if (append)
            appendColliderTable.Add(collider);
        return collider;
    }

    /// <summary>
    /// Attaches to the node's GameObject and does not append.
    /// </summary>
    public virtual PolygonCollider2D createFixture(PolygonCollider2DShape shape, string userData = null)
    {
        return createFixture(shape, userData, gameObject);
    }


    public virtual CircleCollider2D createFixture(CircleCollider2DShape shape, string userData,
        GameObject go, bool append = false)
    {
        var collider = go.AddComponent<CircleCollider2D>();
        collider.isTrigger = sensor;
        collider.radius = shape.radius;
        collider.offset = shape.offset;
        colliderTable[collider] = userData;
        if (append)
            appendColliderTable.Add(collider);
        return collider;
    }

    public virtual CircleCollider2D createFixture(CircleCollider2DShape shape, string userData = null)
    {
        return createFixture(shape, userData, gameObject);
    }

    /// <summary>
    /// Only removes the collider from both tables; the component itself is not destroyed here.
    /// </summary>
    public virtual void deleteFixture(Collider2D collider)
    {
        if (colliderTable.ContainsKey(collider))
            colliderTable.Remove(collider);
        int index = appendColliderTable.IndexOf(collider);
        if (IntConvert.isNotFound(index) == false)
            appendColliderTable.RemoveAt(index);
    }

    protected override void deleteExtraParts()
    {
        // Detaching first stops physics callbacks that arrive during teardown from reaching this
        // unit; a unit that never had a node has no forwarder to detach.
        if (unitNode != null)
            unitNode.unit = null;
        unitNode = null;
        base.deleteExtraParts();
    }

    protected override void deleteNode()
    {
        base.deleteNode();
    }

    protected override void deleteBody()
    {
        // Colliders are destroyed before the Rigidbody2D, and with the default deleteAll every one
        // goes, including appended ones.
        destroyAllFixtures();

        if (bodyExist)
        {
            GameObject.DestroyImmediate(_body);
            body = null;
        }

        base.deleteBody();
    }

    protected override void OnDestroy()
    {
        // Runs last in deleteNow, after the node is gone; the append list is handed back to
        // DataUtils and dropped here.
        SingletonData<DataUtils>.Instance.pushCollider2D(appendColliderTable, true);
        appendColliderTable = null;
        base.OnDestroy();
    }

    public override void update(float dt)
    {
        base.update(dt);
    }

    private void actualUpdatePosition(float dt)
    {
    }

    private void actualUpdateRotation(float dt)
    {
    }
}
