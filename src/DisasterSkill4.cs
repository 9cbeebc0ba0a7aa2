/*
 * Turns a disaster into a shooter that fires arrows sideways at a fixed interval while the skill
 * is active. While active, the disaster is held in the upper or lower half of its move area.
 * triggerSkill moves Prepare to Stay. update spawns arrows, moves and contact-checks each arrow
 * and, after skillDelay, switches to Over, which restores the original move box and falls back to
 * Prepare. Arrows found outside the space's contains box are destroyed and dropped from the list
 * after the loop.
 */
using System;
using System.Collections.Generic;
using EducationUI;
using FairyGUI;
using UnityEngine;

public class DisasterSkill4Object
{
	public Vector2 speedVector;

	public DisasterArrowNode node;

	/// <summary>
	/// Marks an arrow whose node is already destroyed so it can be removed after the loop.
	/// </summary>
	public bool deleteLater = false;

	public SpaceMoveBox originMoveBox;

	public DisasterSkill4Object(float radian,DisasterArrowNode node)
	{
		this.speedVector = FloatConvert.toV2(radian);
		this.node = node;
	}
}

public class DisasterSkill4:DisasterSkill
{
	private float _currentDelay;
	private float _delay;
	
	private float _currentInterval;
	private float _interval;
	
	private ExtendList<DisasterSkill4Object> _nodes;
	
	private DisasterSkill4Status _status;

	private DisasterSkill4Status status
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

			if (_status == DisasterSkill4Status.Prepare)
			{
				stopMoveRate();
			}
			else if (_status == DisasterSkill4Status.Stay)
			{
				_delay = skillDelay;
				startMoveRate();
				disaster.registerSkill(true);
				// Starting from 0 means the first arrow appears one full interval after Stay
				// begins.
				_currentInterval = 0;
				_interval = disasterData.skillConfig.interval;
				disaster.DisasterNode_PositionChangedEvent();
				
				// Locks the disaster into the half of the move box it occupies now.
				resetMoveBox();
			}
			else if (_status == DisasterSkill4Status.Over)
			{
				disaster.removeRegisterSkill(true);
				disaster.moveBox = _originMoveBox ;
				// This nested assignment runs Prepare's stopMoveRate before the position event
				// below is raised.
				status = DisasterSkill4Status.Prepare;
				disaster.DisasterNode_PositionChangedEvent();
			}
		}
	}
	
	Rect _containsBox;

	private float _currentCheckContainsBoxDelay;
	private float _checkContainsBoxDelay;

	private float _midY;
	private SpaceMoveBox _originMoveBox;
	private SpaceMoveBox _topMoveBox;
	private SpaceMoveBox _botMoveBox;

	public override void initialize(Dictionary<string, object> parameters)
	{
		base.initialize(parameters);

		_nodes = new ExtendList<DisasterSkill4Object>();

		_checkContainsBoxDelay = 1f;
	}

	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);

		Space space = (Space) unitMgr.space;
		_containsBox = space.containsBox;

		_originMoveBox = disaster.moveBox;
		// _midY splits the original move box; with minY 100 and maxY 500 it is 300, giving a top
		// box of 100 to 300 and a bottom box of 300 to 500.
		_midY = (_originMoveBox.maxY - _originMoveBox.minY) * 0.5f + _originMoveBox.minY;

		_topMoveBox = new SpaceMoveBox();
		_topMoveBox.minX = _originMoveBox.minX;
		_topMoveBox.maxX = _originMoveBox.maxX;
		_topMoveBox.minY = _originMoveBox.minY;
		_topMoveBox.maxY = _midY;
		
		_botMoveBox = new SpaceMoveBox();
		_botMoveBox.minX = _originMoveBox.minX;
		_botMoveBox.maxX = _originMoveBox.maxX;
		_botMoveBox.minY = _midY;
		_botMoveBox.maxY = _originMoveBox.maxY;

		status = DisasterSkill4Status.Prepare;
	}

	public override void update(float dt)
	{
		base.update(dt);
		
		if (_status == DisasterSkill4Status.Stay)
		{
			_currentInterval += dt;
			if (_currentInterval >= _interval)
			{
				_currentInterval = 0;
				createNode();
			}

			_currentDelay += dt;
			if (_currentDelay >= _delay)
			{
				status = DisasterSkill4Status.Over;
			}
		}

		bool hasDeleteLater = false;
		foreach (DisasterSkill4Object o in _nodes.ToArray)
		{
			// Arrows move at the configured skill speed scaled by dt and mainNode.meter, apart
			// from the disaster's own movement.
			o.node.xy += disasterData.skillConfig.speed * o.speedVector * dt * mainNode.meter;
			unitMgr.checkContactByBoxWithDisasterSkill(o.node.contactBox,disaster);

			if (updateContactWithSpace(o.node, dt))
			{
				o.node.parent.RemoveChild(o.node,true);
				o.node = null;
				o.deleteLater = true;
				hasDeleteLater = true;
			}
		}

		if (hasDeleteLater)
		{
			_nodes.RemoveAll(x=>x.deleteLater);
		}
	}
	
	public override void stop()
	{
		base.stop();
	}

	public override void triggerSkill()
	{
		if (status == DisasterSkill4Status.Prepare)
		{
			status = DisasterSkill4Status.Stay;
		}
		
		base.triggerSkill();
	}
	
	private void createNode()
	{
		DisasterArrowNode node = DisasterArrowNode.CreateInstance();
		node.touchable = false;
		mainNode.worldNode.AddChild(node);

		node.scaleX = disasterNode.scaleX;
		node.xy = disasterNodeObject.shootP;

		// The arrow's direction depends only on the sign of the disaster's scaleX: π when it is
		// positive, 0 otherwise.
		float nodeRadian = node.scaleX > 0 ? (float)Math.PI : 0;
		
		DisasterSkill4Object o = new DisasterSkill4Object(nodeRadian,node);
		_nodes.Add(o);
	}

	private bool updateContactWithSpace(GComponent node, float dt)
	{
		// All arrows share this timer, and it advances once per arrow each frame. Only the arrow
		// being processed when it reaches one second is tested, and the timer then restarts from
		// 0.
		_currentCheckContainsBoxDelay += dt;
		if (_currentCheckContainsBoxDelay < _checkContainsBoxDelay)
		{
			return false;
		}
		_currentCheckContainsBoxDelay = 0;
		if (_containsBox.Contains(node.xy))
		{
			return false;
		}

		return true;
	}

	public override void dragEnd()
	{
		if (_status == DisasterSkill4Status.Stay)
		{
			resetMoveBox();
		}
			
		base.dragEnd();
	}

	private void resetMoveBox()
	{
		// A unit whose y is below _midY gets the top box; any other unit, including one exactly at
		// _midY, gets the bottom box.
		if (unit.node.y < _midY)
		{
			disaster.moveBox  = _topMoveBox;
			return;
		}
		disaster.moveBox = _botMoveBox;
	}
}
