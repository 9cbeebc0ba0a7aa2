/*
 * Runs a disaster skill as a timed None, Prepare, Stay, Over cycle. triggerSkill starts it from
 * None, the status setter plays the appear, hold or disappear animation and sets the phase length,
 * and update advances the timer and steps to the next phase.
 */
using System.Collections.Generic;
using FairyGUI;

public class DisasterSkill3:DisasterSkill
{
	private float _currentDelay;
	private float _delay;
	
	private DisasterSkill3Status _status;
	private DisasterSkill3Status status
	{
		get { return _status; }
		set
		{
			if (_status == value)
			{
				return;
			}

			_status = value;

			_currentDelay = 0;

			if (_status == DisasterSkill3Status.None)
			{
				disasterNodeObject.playHoldAni();
			}
			else if (_status == DisasterSkill3Status.Prepare)
			{
				disaster.registerSkill();
				// Prepare lasts as long as the value the appear animation returns.
				_delay = disasterNodeObject.playAppearAni();
				startMoveRate();
			}
			else if (_status == DisasterSkill3Status.Stay)
			{
				// Stay holds for the configured skillDelay.
				_delay = skillDelay;
				disasterNodeObject.playHoldAni();
				disaster.DisasterNode_PositionChangedEvent();
			}
			else if (_status == DisasterSkill3Status.Over)
			{
				_delay = disasterNodeObject.playDisappearAni();
				// Over releases the registration and move rate taken in Prepare.
				disaster.removeRegisterSkill();
				stopMoveRate();
				disaster.DisasterNode_PositionChangedEvent();
			}
		}
	}

	public override void initialize(Dictionary<string, object> parameters)
	{
		base.initialize(parameters);
	}

	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);
	}
	
	public override void update(float dt)
	{
		base.update(dt);

		if (_status == DisasterSkill3Status.Prepare)
		{
			_currentDelay += dt;
			if (_currentDelay >= _delay)
			{
				status = DisasterSkill3Status.Stay;
				return;
			}
		}
		else if (_status == DisasterSkill3Status.Stay)
		{
			_currentDelay += dt;
			if (_currentDelay >= _delay)
			{
				status = DisasterSkill3Status.Over;
				return;
			}
		}
		else if (_status == DisasterSkill3Status.Over)
		{
			_currentDelay += dt;
			if (_currentDelay >= _delay)
			{
				status = DisasterSkill3Status.None;
			}
		}
	}
	
	public override void stop()
	{
		base.stop();
	}

	public override void triggerSkill()
	{
		// Triggering while a cycle is running changes no phase, though base.triggerSkill still
		// runs.
		if (status == DisasterSkill3Status.None)
		{
			status = DisasterSkill3Status.Prepare;
		}
		base.triggerSkill();
	}
}
