using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the skills of one unit. Skills are created by class name; the unit skill table
/// (SkillConfigObject per skill name) says which running skills prevent a new one from starting,
/// which ones it interrupts and which ones it pauses while it runs.
/// </summary>
public class SkillManager
{
    private class SkillEntry
    {
        public SkillInterval skill;
        public string name;
        public int id;
        public string tag;
        public int priority;
        public SkillConfigObject config;
        public bool removed;
    }

    private readonly Dictionary<string, SkillConfigObject> _skillConfigs;
    private readonly List<SkillEntry> _entries = new List<SkillEntry>();

    public Unit unit { get; set; }

    public SkillManager(Dictionary<string, SkillConfigObject> skillConfigs)
    {
        _skillConfigs = skillConfigs;
    }

    /// <summary>
    /// Starts skill className under tag. If a skill of the same class is already running it is kept, and
    /// needReset hands it the new parameters through resetElapsed. needRemove first stops every
    /// skill with the same tag. Skills run in ascending priority order.
    /// </summary>
    public void triggerSkillInterval(string className, string tag, bool needReset, Dictionary<string, object> parameters,
        int priority, bool needRemove)
    {
        if (needRemove)
        {
            removeSkillByTag(tag);
        }

        SkillEntry running = _entries.Find(x => x.name == className);
        if (running != null)
        {
            if (needReset)
            {
                running.skill.resetElapsed(parameters);
            }
            return;
        }

        SkillConfigObject config = null;
        if (_skillConfigs != null)
        {
            _skillConfigs.TryGetValue(className, out config);
        }

        if (config != null && config.canPreventByExist)
        {
            foreach (SkillEntry item in _entries)
            {
                if (System.Array.IndexOf(config.canPreventBy, item.id) >= 0)
                {
                    return;
                }
            }
        }

        if (config != null && config.canInterruptExist)
        {
            foreach (SkillEntry item in _entries.ToArray())
            {
                if (System.Array.IndexOf(config.canInterrupt, item.id) >= 0)
                {
                    removeEntry(item);
                }
            }
        }

        SkillEntry entry = new SkillEntry
        {
            skill = SingletonData<DataUtils>.Instance.getObject<SkillInterval>(className),
            name = className,
            id = className.GetHashCode(),
            tag = tag,
            priority = priority,
            config = config,
        };

        int index = _entries.FindIndex(x => x.priority > priority);
        if (index < 0)
        {
            _entries.Add(entry);
        }
        else
        {
            _entries.Insert(index, entry);
        }

        entry.skill.initialize(parameters);
        entry.skill.startWithUnit(unit);
    }

    public void removeSkillByTag(string tag)
    {
        foreach (SkillEntry item in _entries.ToArray())
        {
            if (item.tag == tag)
            {
                removeEntry(item);
            }
        }
    }

    private void removeEntry(SkillEntry entry)
    {
        if (entry.removed)
        {
            return;
        }
        entry.removed = true;
        _entries.Remove(entry);
        entry.skill.stop();
    }

    /// <summary>
    /// A skill is paused while another running skill lists it in canPause.
    /// </summary>
    private bool isPaused(SkillEntry entry)
    {
        foreach (SkillEntry item in _entries)
        {
            if (item != entry && item.config != null && item.config.canPauseExist &&
                System.Array.IndexOf(item.config.canPause, entry.id) >= 0)
            {
                return true;
            }
        }
        return false;
    }

    public void update(float dt)
    {
        foreach (SkillEntry item in _entries.ToArray())
        {
            if (item.removed || isPaused(item))
            {
                continue;
            }
            item.skill.update(dt);
        }
    }

    /// <summary>
    /// Runs after update: skills that report done are stopped and dropped.
    /// </summary>
    public void midUpdate(float dt)
    {
        foreach (SkillEntry item in _entries.ToArray())
        {
            if (!item.removed && item.skill.isDone())
            {
                removeEntry(item);
            }
        }
    }

    public void stop()
    {
        foreach (SkillEntry item in _entries.ToArray())
        {
            removeEntry(item);
        }
    }

    /// <summary>
    /// Input goes to every running skill; a skill stopped by an earlier one in the same pass is
    /// skipped.
    /// </summary>
    private void forEachSkill(System.Action<SkillInterval> action)
    {
        foreach (SkillEntry item in _entries.ToArray())
        {
            if (!item.removed)
            {
                action(item.skill);
            }
        }
    }

    public void clickEnd(Rect box)
    {
        forEachSkill(skill => skill.clickEnd(box));
    }

    public void swipeBegin(Rect box)
    {
        forEachSkill(skill => skill.swipeBegin(box));
    }

    public void swipeMove(Rect box)
    {
        forEachSkill(skill => skill.swipeMove(box));
    }

    public void swipeEnd(Rect box)
    {
        forEachSkill(skill => skill.swipeEnd(box));
    }

    public void dragEnd()
    {
        forEachSkill(skill => skill.dragEnd());
    }

    public void onClick()
    {
        forEachSkill(skill => skill.onClick());
    }

    /// <summary>
    /// A double tap acts as a tap, as Disaster.guideToDoubleClick assumes.
    /// </summary>
    public void onDoubleClick()
    {
        onClick();
    }

    public void showTipsStatus()
    {
        forEachSkill(skill => skill.showTipsStatus());
    }

    public void checkContactHumanByBox(Rect box, Disaster disaster, bool bySkill)
    {
        forEachSkill(skill => skill.checkContactHumanByBox(box, disaster, bySkill));
    }

    public void checkContactHumanByRay(Vector2 p, Vector2 direction, Disaster disaster, bool bySkill)
    {
        forEachSkill(skill => skill.checkContactHumanByRay(p, direction, disaster, bySkill));
    }

    // Physics contacts of humans and disasters with the space and the disasters' sprites. No unit
    // skill reacts to them: houses and hits are found by box and ray tests instead.
    public void beginContactWithSpace(Contact contact)
    {
    }

    public void endContactWithSpace(Contact contact)
    {
    }

    public void beginContactWithBuoy(Contact contact)
    {
    }

    public void endContactWithBuoy(Contact contact)
    {
    }
}
