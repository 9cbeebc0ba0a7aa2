/*
 * Tracks which units of a target list overlap a source unit's contact box and calls beginContact
 * once when a target starts to overlap. start must run before update, because it creates the
 * contact set and binds the source, the targets and the self-skip flag; stop drops all of them.
 * Each update tests every visible target and records entries and exits in the set. Each reported
 * entry gets a radian from a quarter range chosen by where the source sits relative to the target.
 */
using System.Collections.Generic;

public class ContactObject
{
    private HashSet<Unit> _contactUnits;

    private ExtendList<Unit> _targetUnits;

    private Unit _sourceUnit;

    private bool _checkSource;

    /// <summary>
    /// When above zero, this many new contacts are recorded but not reported. The used count is
    /// cleared only by resetIgnoreContactCount, not by start.
    /// </summary>
    public int ignoreContactCount;

    private int _currentIgnoreContactCount;

    public BeginContact beginContact;

    public void start(ExtendList<Unit> targetUnits, Unit sourceUnit, bool checkSource)
    {
        _contactUnits = new HashSet<Unit>();
        _targetUnits = targetUnits;
        _sourceUnit = sourceUnit;
        _checkSource = checkSource;
    }

    public void update(float dt)
    {
        var cb1 = _sourceUnit.contactBox;
        float ux1 = _sourceUnit.node.x;
        float uy1 = _sourceUnit.node.y;
        foreach (var target in _targetUnits.ToArray)
        {
            if (_checkSource && target == _sourceUnit)
            {
                continue;
            }
            // Invisible targets are skipped entirely, so whatever contact state they had stays in
            // the set until they are visible again.
            if (!target.node.visible)
            {
                continue;
            }
            var beforeContain = _contactUnits.Contains(target);

            var cb2 = target.contactBox;
            var contains = cb1.Overlaps(cb2);
            if (contains)
            {
                if (!beforeContain)
                {
                    _contactUnits.Add(target);

                    var report = true;
                    // Example: with ignoreContactCount 2, the first two entries from any targets
                    // are silent and the third is reported.
                    if (ignoreContactCount > 0 && _currentIgnoreContactCount < ignoreContactCount)
                    {
                        report = false;
                        ++_currentIgnoreContactCount;
                    }

                    if (report)
                    {
                        float sr = 0;
                        float er = 0;
                        float ux2 = target.node.x;
                        float uy2 = target.node.y;
                        // Example: source at (10,10) and target at (5,5) give the 0 to 1.5707964
                        // range. Equal y with the source not to the right, or a source to the
                        // right and not above, falls into the last range.
                        if (ux1 > ux2 && uy1 > uy2)
                        {
                            sr = 0f;
                            er = 1.5707964f;
                        }
                        else if (ux1 <= ux2 && uy1 > uy2)
                        {
                            sr = 1.5707964f;
                            er = 3.1415927f;
                        }
                        else if (ux1 <= ux2 && uy1 < uy2)
                        {
                            sr = 3.1415927f;
                            er = 4.712389f;
                        }
                        else
                        {
                            sr = 4.712389f;
                            er = 6.2831855f;
                        }

                        beginContact(FloatConvert.toCCRandom01(er - sr) + sr);
                    }
                }
            }
            else
            {
                // Leaving the box removes the target, so a later overlap counts as a new contact.
                if (beforeContain)
                {
                    _contactUnits.Remove(target);
                }
            }
        }
    }

    public void stop()
    {
        _contactUnits.Clear();
        _contactUnits = null;
        _targetUnits = null;
        _sourceUnit = null;
        beginContact = null;
    }

    public void resetIgnoreContactCount(int count)
    {
        ignoreContactCount = count;
        _currentIgnoreContactCount = 0;
    }
}
