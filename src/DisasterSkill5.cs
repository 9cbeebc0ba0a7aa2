/*
 * Makes a disaster travel along a diagonal of its move box and bounce between that diagonal's
 * corners while the skill is active. Two state machines cooperate. status handles the trigger, the
 * registration and the skillDelay timer. moveStatus steers the unit, first to the nearer diagonal
 * and then back and forth between that diagonal's ends. update switches moveStatus whenever the
 * unit has moved _distance from _sp, and dragEnd re-aims from wherever the drag left the unit.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class DisasterSkill5:DisasterSkill
{
	private float _currentDelay;
	private float _delay;

	private DisasterSkill5Status _status;
	private DisasterSkill5Status status
	{
		get
		{
			return _status;
		}
		set
		{
			if (_status == value)
			{
				return;
			}
			
			_status = value;
			_currentDelay = 0;

			if (_status == DisasterSkill5Status.Prepare)
			{
				stopMoveRate();
			}
			else if (_status == DisasterSkill5Status.Stay)
			{
				_delay = skillDelay;
				startMoveRate();
				disaster.registerSkill(true);
				disaster.DisasterNode_PositionChangedEvent();
				disaster.ignoreHomingFollow = true;
				disaster.ignoreContactSpace = true;

				moveStatus = DisasterSkill5MoveStatus.Prepare;
			}
			else if (_status == DisasterSkill5Status.Over)
			{
				disaster.removeRegisterSkill(true); 
				disaster.DisasterNode_PositionChangedEvent();
				disaster.ignoreHomingFollow = false;
				disaster.ignoreContactSpace = false; 
				
				moveStatus = DisasterSkill5MoveStatus.Over;

				// After Over, the skill settles back in Prepare, which stops the move rate.
				status = DisasterSkill5Status.Prepare;
			}
		}
	}

	private DisasterSkill5MoveStatus _moveStatus;
	private DisasterSkill5MoveStatus moveStatus
	{
		get { return _moveStatus; }
		// There is no equality guard: reassigning the same move status recomputes the target,
		// which is how the bounce repeats.
		set
		{
			_moveStatus = value;

			if (_moveStatus == DisasterSkill5MoveStatus.Prepare)
			{
				// _sp and _distance record where this leg starts and how far it runs; update
				// compares the distance moved against them.
				_sp = unit.node.xy;
				Vector2 pp1 = Vector2Convert.getFootByPointToLine(_sp, _p1, _p2);
				Vector2 pp2 = Vector2Convert.getFootByPointToLine(_sp, _p3, _p4);
				float d1 = Vector2.Distance(pp1, _sp);
				float d2 = Vector2.Distance(pp2, _sp);

				// On a tie, the second diagonal is chosen.
				if (d1 < d2)
				{
					_distance = d1;
					_tp1 = pp1;
					_mtp1 = _p1;
					_mtp2 = _p2;
				}
				else
				{
					_distance = d2;
					_tp1 = pp2;
					_mtp1 = _p3;
					_mtp2 = _p4;
				}
				
				float r = Vector2Convert.radian(_sp, _tp1);
				disaster.updateVelocity(r);
			}
			else if (_moveStatus == DisasterSkill5MoveStatus.Stay)
			{
				_sp = unit.node.xy;
				float d1 = Vector2.Distance(_mtp1, _sp);
				float d2 = Vector2.Distance(_mtp2, _sp);

				// Heads for the farther end of the chosen diagonal; at (64,48) on the diagonal
				// from (0,0) to (400,300), the ends are 80 and about 394 away, so the target is
				// (400,300).
				if (d1 > d2)
				{
					_distance = d1;
					_tp1 = _mtp1;
				}
				else
				{
					_distance = d2;
					_tp1 = _mtp2;
				}

				float r = Vector2Convert.radian(_sp, _tp1);
				disaster.updateVelocity(r);
			}
		}
	}
	
	Vector2 _p1;
	Vector2 _p2;
	Vector2 _p3;
	Vector2 _p4;

	Vector2 _tp1;
	Vector2 _mtp1;
	Vector2 _mtp2;
	Vector2 _sp;
	float _distance;
	SpaceMoveBox _moveBox;

	public override void initialize(Dictionary<string, object> parameters)
	{
		base.initialize(parameters);
	}

	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);

		Space space = (Space) unitMgr.space;
		_moveBox = space.getMoveBox(this.unit.group,this.unit.node.size);

		// The two diagonals of the move box: _p1 to _p2 and _p3 to _p4.
		_p1 = new Vector2(_moveBox.minX,_moveBox.minY);
		_p2 = new Vector2(_moveBox.maxX,_moveBox.maxY);
		_p3 = new Vector2(_moveBox.maxX,_moveBox.minY);
		_p4 = new Vector2(_moveBox.minX,_moveBox.maxY);

		status = DisasterSkill5Status.Prepare;
	}

	public override void update(float dt)
	{
		base.update(dt);
		
		if (_status == DisasterSkill5Status.Stay)
		{
			_currentDelay += dt;
			if (_currentDelay >= _delay)
			{
				status = DisasterSkill5Status.Over;
			}
		}
		
		if (disaster.dragging)
		{
			return;
		}
		
		if (_moveStatus == DisasterSkill5MoveStatus.Prepare)
		{
			// Because the test is >=, a unit that overshoots within one frame still ends the leg.
			if (Vector2.Distance(unit.node.xy, _sp) >= _distance)
			{
				moveStatus = DisasterSkill5MoveStatus.Stay;
				return;
			}
		}
		else if (_moveStatus == DisasterSkill5MoveStatus.Stay)
		{
			if (Vector2.Distance(unit.node.xy, _sp) >= _distance)
			{
				moveStatus = DisasterSkill5MoveStatus.Stay;
				return;
			}
		}
	}
	
	public override void stop()
	{
		base.stop();
	}

	public override void dragEnd()
	{
		if (_moveStatus == DisasterSkill5MoveStatus.Prepare || _moveStatus == DisasterSkill5MoveStatus.Stay)
		{
			moveStatus = DisasterSkill5MoveStatus.Prepare;
		}
			
		base.dragEnd();
	}

	public override void triggerSkill()
	{
		if (status == DisasterSkill5Status.Prepare)
		{
			status = DisasterSkill5Status.Stay;
		}
		
		base.triggerSkill();
	}
}
