/*
 * Drives one timed spawn pattern for a HumanAppearRule. start lays out five appear points, each a
 * position just outside the main node with a heading, and enters Prepare. update then moves
 * through Prepare, PrepareStay and Stay; during Stay it calls rule.createHuman every interval with
 * the next appear point in turn. Each status change resets the phase clock and loads that phase's
 * duration from the config object, so start must run before status is set.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

/// <summary>
/// A fixed spawn point and the heading, in radians, that humans created there follow.
/// </summary>
public class HumanAppearObject
{
	public float radian;
	public Vector2 pos;

	public HumanAppearObject(float radian, Vector2 pos)
	{
		this.radian = radian;
		this.pos = pos;
	}
}

public class HumanAppearRuleObject
{
	public HumanAppearRule rule;
	
	private float _currentDelay;
	private float _delay;
	private float _currentInterval;
	private float _interval;

	private HumanAppearConfigObject _appearConfigObject;

	private Vector2 sp;
	private Vector2 tp;

	public bool deleteLater;
	
	private HumanAppearRuleStatus _status;
	/// <summary>
	/// Setting status, even to its current value, restarts the phase timer. Entering Stay fills the
	/// interval counter, so the first group spawns on the next update, and draws new start and
	/// target points from the rule.
	/// </summary>
	public HumanAppearRuleStatus status
	{
		get => _status;
		set
		{
			_status = value;

			_currentDelay = 0;
			if (_status == HumanAppearRuleStatus.Prepare)
			{
				_delay = _appearConfigObject.delay;
			}else if (_status == HumanAppearRuleStatus.PrepareStay)
			{
				_delay = _appearConfigObject.prepareTime;
			}else if (_status == HumanAppearRuleStatus.Stay)
			{
				_delay = _appearConfigObject.stayTime;
				_interval = _appearConfigObject.interval;
				_currentInterval = _interval;
				
				rule.getStartAndTargetXY(out sp, out tp);
			}
		}
	}

	private List<HumanAppearObject> _appearObjects;
	private int _appearIndex;

	public void start(HumanAppearRule rule, HumanAppearConfigObject appearConfigObject)
	{
		this.rule = rule;
		_appearConfigObject = appearConfigObject;

		// Margin for the appear points; it does not depend on the rule's own space value.
		const int space = 50;
		
		var mainNode = rule.mainNode;

		var left = mainNode.x - space;
		var top = mainNode.y - space;
		var right = mainNode.x + mainNode.actualWidth + space;
		var bottom = mainNode.y + mainNode.actualHeight + space;
		
		_appearObjects = new List<HumanAppearObject>();
		
		// Three points lie on the left edge and two on the right, at fractions of the padded
		// height; headings are given in degrees and converted to radians.
		_appearObjects.Add(new HumanAppearObject(FloatConvert.toRadian(60), new Vector2(left, top)));
		_appearObjects.Add(new HumanAppearObject(FloatConvert.toRadian(340), new Vector2(left, top + (bottom - top) * 0.7f)));
		_appearObjects.Add(new HumanAppearObject(FloatConvert.toRadian(240), new Vector2(right, top + (bottom - top) * 0.6f)));
		
		_appearObjects.Add(new HumanAppearObject(FloatConvert.toRadian(340), new Vector2(left, top + (bottom - top) * 0.4f)));
		_appearObjects.Add(new HumanAppearObject(FloatConvert.toRadian(200), new Vector2(right, top + (bottom - top) * 0.6f)));
		
		status = HumanAppearRuleStatus.Prepare;
	}

	public void update(float dt)
	{
		// Prepare runs once, after start. Stay always hands back to PrepareStay, so later cycles
		// alternate PrepareStay and Stay.
		if (_status == HumanAppearRuleStatus.Prepare)
		{
			_currentDelay += dt;
			if (_currentDelay >= _delay)
			{
				status = HumanAppearRuleStatus.PrepareStay;
			}
		}else if (_status == HumanAppearRuleStatus.PrepareStay)
		{
			_currentDelay += dt;
			if (_currentDelay >= _delay)
			{
				status = HumanAppearRuleStatus.Stay;
			}
		}else if (_status == HumanAppearRuleStatus.Stay)
		{
			// The interval and stay timers advance together in Stay, so a spawn and the end of the
			// phase can both happen in the same update.
			_currentInterval += dt;
			if (_currentInterval >= _interval)
			{
				_currentInterval = 0;
				// Points are used round robin: after seven spawns _appearIndex is 7, and 7 % 5
				// picks the third point.
				rule.createHuman(_appearConfigObject, _appearObjects[_appearIndex % _appearObjects.Count]);
				_appearIndex++;
			}
			
			_currentDelay += dt;
			if (_currentDelay >= _delay)
			{
				status = HumanAppearRuleStatus.PrepareStay;
			}
		}
	}

	public void stop()
	{
		// Clears both links, so status must not be set and update must not reach a spawn after
		// this.
		rule = null;
		_appearConfigObject = null;
	}
}
