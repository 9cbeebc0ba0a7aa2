/*
 * Produces humans from one house once it is unlocked. Each frame, update runs three timers: an
 * automatic spawn timer, a tap timer that only spawns during a human explosion, and a timed spawn
 * that runs while the tap-house multiple is active. All three spawn through createHuman, which
 * hands pooled locus records to unitMgr.createHuman at the hole position fixed in startWithUnit. A
 * click on the house's contact box outside an explosion spawns at once and pauses automatic
 * spawning for 2 s, and any hit pauses the timed spawn for 1 s. Five mainData events subscribed in
 * startWithUnit, and removed in stop, recompute the automatic interval.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

public class HouseProduce : HouseBase
{
    /// <summary>
    /// Seconds between automatic spawns. It is written only by refreshInterval, which runs every
    /// unpaused frame and on each subscribed event.
    /// </summary>
    private float _interval;

    private float _currentInterval = 0f;

    /// <summary>
    /// Seconds since the last tap-driven spawn. It grows every frame, and a click or explosion
    /// spawn needs it to reach _tapDelay, then resets it.
    /// </summary>
    private float _currentTapDelay = 0f;

    private float _tapDelay;

    /// <summary>
    /// Elapsed seconds toward the next timed spawn, compared with _adTapHouseInterval, which is
    /// taken from tapHouseConfig.interval at start.
    /// </summary>
    private float _currentAdTapHouseInterval = 0f;

    private float _adTapHouseInterval;

    /// <summary>
    /// Set to 1 s by any hit on the house; while it stays positive the timed-spawn timer does not
    /// advance.
    /// </summary>
    private float _ignoreAdTapHouseDelay = 0f;

    /// <summary>
    /// Set to 2 s by a click outside an explosion; while it stays positive, automatic spawning
    /// neither refreshes its interval nor advances.
    /// </summary>
    private float _ignoreAutoDelay = 0f;

    /// <summary>
    /// Spawn point in humanNode coordinates, computed once in startWithUnit.
    /// </summary>
    private Vector2 _producePosition = Vector2.zero;

    /// <summary>
    /// Running count of humans spawned by this house; its parity picks the gender for mixed-gender
    /// houses.
    /// </summary>
    private int _createIndex = 0;

    private float _tipsDelay;

    private float _currentTipsDelay = 0f;

    private bool _showTips = false;

    /// <summary>
    /// Write-only. An unchanged value returns early, so the node's visibility is touched only on a
    /// real change, and houses without a tips node are tolerated.
    /// </summary>
    private bool showTips
    {
        set
        {
            if (_showTips == value)
            {
                return;
            }

            _showTips = value;
            if (_tapTipsNode != null)
            {
                _tapTipsNode.visible = _showTips;
            }
        }
    }

    /// <summary>
    /// Tips are wanted only when the tap multiple has expired, the user level is 5 or lower, guide
    /// 1 is inactive and no explosion runs. Any failing check returns false.
    /// </summary>
    private bool needTips
    {
        get
        {
            if (mainData.tapHouseData.multipleData.isExpired == false)
            {
                return false;
            }

            if(mainData.userData.userLevel > 5)
            {
                return false;
            }

            if(DataHandler<GuideDataHandler>.Instance.IsGuide1)
            {
                return false;
            }

            if (mainData.humanExplosion)
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Shared tips node from the world node. Only houses with id 1 or 2 get one; all others keep
    /// null.
    /// </summary>
    private EducationUI.TapTipsNode _tapTipsNode;

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        // Tap spawns need at least 0.2 s between them. The 10 s tips delay is replaced with 2 s by
        // updateTips on any frame where tips are needed.
        _tapDelay = 0.2f;
        _tipsDelay = 10f;
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        refreshInterval();

        GGraph node = houseNode.holeNode;
        // Houses whose produce direction is Top spawn from the top hole; all others spawn from the
        // normal hole.
        if (houseData.config.produce.angle.direct == Lowercase.Top)
        {
            node = houseNode.topHoleNode;
        }

        // Maps the hole position from its parent's space into humanNode space, where new humans
        // are placed.
        _producePosition = node.parent.TransformPoint(node.xy, mainNode.worldNode.humanNode);

        _tapTipsNode = null;
        if (houseData.id == 1)
        {
            _tapTipsNode = mainNode.worldNode.tapTipsNode;
        }
        else if (houseData.id == 2)
        {
            _tapTipsNode = mainNode.worldNode.tapTipsNode1;
        }

        if(_tapTipsNode != null)
        {
            // Centres the tips node above the top hole by shifting it left by half its width and
            // up by its full height. For example, a 100×40 node over a hole at (300,500) lands at
            // (250,460).
            Vector2 p01 = houseNode.topHoleNode.parent.TransformPoint(houseNode.topHoleNode.xy, mainNode.worldNode);
            p01.x = p01.x - _tapTipsNode.actualWidth / 2f;
            p01.y = p01.y - _tapTipsNode.actualHeight;

            _tapTipsNode.xy = p01;
        }

        // Each of these five handlers only calls refreshInterval. stop removes the same five, so
        // none fires after the house stops.
        mainData.upgradeHumanSpeedEvent += onUpgradeHumanSpeedEvent;
        mainData.expireChangeEvent += expireChangeEvent;
        mainData.expireOverEvent += expireOverEvent;
        mainData.startTaskEvent += startTaskEvent;
        mainData.stopTaskEvent += stopTaskEvent;

        _currentAdTapHouseInterval = 0;
        _adTapHouseInterval = mainData.tapHouseConfig.interval;
    }

    public override void update(float dt)
    {
        base.update(dt);

        // A locked house spawns nothing and does not update its tips.
        if (houseData.status != HouseStatus.Unlock)
        {
            return;
        }

        updateAutoHuman(dt);
        updateTapHuman(dt);
        updateAdTapHouse(dt);

        // One-shot request flag. It is cleared before the burst so the 30 humans spawn once per
        // request.
        if (houseData.needProduceManyHuman == true)
        {
            houseData.needProduceManyHuman = false;

            createHuman(30);
        }
    }

    public override void stop()
    {
        mainData.startTaskEvent -= startTaskEvent;
        mainData.stopTaskEvent -= stopTaskEvent;
        mainData.expireChangeEvent -= expireChangeEvent;
        mainData.expireOverEvent -= expireOverEvent;
        mainData.upgradeHumanSpeedEvent -= onUpgradeHumanSpeedEvent;


        base.stop();
    }

    /// <summary>
    /// Returning false keeps this skill running until stop is called.
    /// </summary>
    public override bool isDone()
    {
        return false;
    }

    private void updateAutoHuman(float dt)
    {
        // While the countdown stays positive, _currentInterval is neither refreshed nor advanced.
        // The time already accumulated is kept, so production resumes where it paused.
        _ignoreAutoDelay -= dt;
        if (_ignoreAutoDelay > 0f)
        {
            return;
        }

        refreshInterval();

        _currentInterval += dt;
        if (_currentInterval < _interval)
        {
            return;
        }

        // Reset to zero rather than reduced by _interval, so any overshoot from a long frame is
        // dropped and at most one batch spawns per frame.
        _currentInterval = 0;

        createHuman();
    }

    private void updateTapHuman(float dt)
    {
        _currentTapDelay += dt;
        // During an explosion, humans spawn every 0.2 s without clicks. Outside one, the timer
        // keeps growing, so the next click can spawn at once.
        if (mainData.humanExplosion == true && _currentTapDelay >= _tapDelay)
        {
            houseNodeObject.playTouchEffect(false, false);
            createHuman(true);
            _currentTapDelay = 0;
        }

        updateTips(dt);
    }

	private void updateTips(float dt)
	{        
        // While tips are needed the idle timer runs, and after 2 s without a click the tip
        // appears. It stays visible until needTips fails or a click hides it; later writes of true
        // do nothing.
        if (needTips == true)
        {
            _tipsDelay = 2f;
            _currentTipsDelay += dt;
            if (_currentTipsDelay >= _tipsDelay)
            {
                _currentTipsDelay = 0f;
                showTips = true;
            }
        }
        else
        {
            showTips = false;
        }
    }

    private void updateAdTapHouse(float dt)
    {
        // The timed spawn runs only while the tap-house multiple is active, that is, not expired.
        if(mainData.tapHouseData.multipleData.isExpired == true)
        {
            return;
        }

        _ignoreAdTapHouseDelay -= dt;
        if (_ignoreAdTapHouseDelay > 0f)
        {
            return;
        }

        _currentAdTapHouseInterval += dt;
        if (_currentAdTapHouseInterval < _adTapHouseInterval)
        {
            return;
        }

        _currentAdTapHouseInterval = 0;

        // Spawns a batch and plays the touch effect and animation as if the house had been tapped.
        createHuman(true);
        houseNodeObject.playTouchEffect(false, true);
        houseNode.touchAni.Play();
    }

    private void createHuman(bool byRate = false)
    {
        // Count is the configured base plus the bonus from humanExtraCountMulObj, plus the extra
        // count when the random roll is at most humanData.extraCount. Example: base 2, bonus 1,
        // extra 3 on a winning roll and explosion rate 2 give (2+1+3)×2 = 12.
        int count = houseData.config.produce.count + mainData.humanExtraCountMulObj.result;
        if (FloatConvert.toCCRandom01(1) <= mainData.humanData.extraCount)
        {
            count += mainData.humanData.config.extraCount.count;
        }

        if (mainData.humanExplosion == true)
        {
            count *= houseData.config.produce.explosionCountRate;
        }

        createHuman(count);
    }

    /// <summary>
    /// Each human takes a locus record from mainData's pool, and HumanLocus returns it when the
    /// human ends. The human starts moving straight away along a random angle between the
    /// configured min and max.
    /// </summary>
    private void createHuman(int count)
    {
        for (int i = 0; i < count; i++)
        {
            HumanLocusData locusData = mainData.popHumanLocusData();
            locusData.type = HumanLocusDataType.Radian;
            locusData.prepare = false;
            // prepare false skips the Prepare wait, so the human runs without being touched.
            locusData.speedRate = 1;
            locusData.radian = FloatConvert.toRadian(houseData.config.produce.angle.min +
                FloatConvert.toCCRandom01(houseData.config.produce.angle.max - houseData.config.produce.angle.min));
            int gender = houseData.config.gender;
            // Gender 2 means alternate: even creation indices get 0 and odd ones get 1. The index
            // is never reset, so alternation carries across batches.
            if(gender == 2)
            {
                gender = _createIndex % 2;
            }
            
            unitMgr.createHuman(_producePosition, locusData, gender);

            _createIndex++;
        }
    }

    public override void clickEnd(Rect box)
    {
        base.clickEnd(box);
        
        checkContact(box);
    }

    private void checkContact(Rect box)
    {
        if (houseData.status != HouseStatus.Unlock)
        {
            return;
        }

        if (box.Overlaps(unit.contactBox))
        {

            // During an explosion, clicks add no effect or spawn because updateTapHuman is already
            // spawning. Tracking and the 1 s pause of the timed spawn still apply.
            if (mainData.humanExplosion == false)
            {
                houseNodeObject.playTouchEffect(true, true);
                houseNode.touchAni.Play();

                GuideDataHandler.PostNotification("TouchHouseNotification", null, null);

                // A click spawns only if at least 0.2 s have passed since the last tap spawn, but
                // the effects and the 2 s automatic pause apply either way.
                if (_currentTapDelay >= _tapDelay)
                {
                    _currentTapDelay = 0;
                    createHuman(true);
                }

                _ignoreAutoDelay = 2f;

                // A click while tips are needed hides them and restarts the 2 s idle count.
                if (needTips == true)
                {
                    _currentTipsDelay = 0;
                    showTips = false;
                }
            }

			GameSDK.ChannelManager.Instance.TrackingClickButton(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "house_click", mainData.currentEventData.id);
			_ignoreAdTapHouseDelay = 1f;
        }
    }

    private void onUpgradeHumanSpeedEvent()
    {
        refreshInterval();
    }

    private void expireChangeEvent(ResourceMultipleData data)
    {
        refreshInterval();
    }

    private void expireOverEvent(ResourceMultipleData data)
    {
        refreshInterval();
    }

    private void startTaskEvent(EventTaskData eventTaskData)
    {
        refreshInterval();    
    }

    private void stopTaskEvent(EventTaskData eventTaskData)
    {
        refreshInterval();  
    }

    private void refreshInterval()
    {
        // Interval = speed / multipleSpeed, further divided by explosionTimeRate during an
        // explosion. Example: speed 3 and multipleSpeed 2 give 1.5 s, or 0.5 s in an explosion
        // with rate 3.
        _interval = (mainData.humanData.speed / mainData.multipleSpeed) / (mainData.humanExplosion? houseData.config.produce.explosionTimeRate : 1f);
    }
}
