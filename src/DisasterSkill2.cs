/*
 * Spawns rings of disaster copies that fly outward from the disaster while the skill is active.
 * triggerSkill moves Prepare to Stay. During Stay, update moves every copy along its own
 * direction, spawns a new ring each interval and, after skillDelay, switches to Over. Over fades
 * out and removes all copies and drops straight back to Prepare. Every frame, each copy still in
 * the list has its contact box checked by the unit manager.
 */
using System;
using System.Collections.Generic;
using EducationUI;
using FairyGUI;
using UnityEngine;

public class DisasterSkill2Object
{
	/// <summary>
	/// Direction of travel, fixed when the copy is created.
	/// </summary>
	public Vector2 speedVector;

	public DisasterNode node;
	
	public DisasterNodeObject nodeObject;

	public DisasterSkill2Object(float radian,DisasterNode node,DisasterNodeObject nodeObject)
    {
		this.speedVector = FloatConvert.toV2(radian);
		this.node = node;
		this.nodeObject = nodeObject;
    }
}

public class DisasterSkill2:DisasterSkill
{
	private float _currentDelay;
	private float _delay;
	
	private float _currentInterval;
	private float _interval;
	
	private ExtendList<DisasterSkill2Object> _nodes;
	
	private DisasterSkill2Status _status;

	private DisasterSkill2Status status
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

			if (_status == DisasterSkill2Status.Stay)
			{
				_delay = skillDelay;
				_interval = disasterData.skillConfig.interval;
				// Because the interval counter starts full, the first ring appears on the first
				// Stay update.
				_currentInterval = _interval;
			}
			else if (_status == DisasterSkill2Status.Over)
			{
				foreach (DisasterSkill2Object o in _nodes.ToArray)
				{
					// Copies leave _nodes at once, so they stop hitting units while they fade over
					// a third of a second; the tween callback then removes each one from its
					// parent.
					o.node.TweenFade(0,1f / 3f).OnComplete(()=>
					{
						o.node.parent.RemoveChild(o.node,true);
					});
				}
				
				_nodes.Clear();
				
				// Over is transient: this nested assignment leaves the skill in Prepare, ready for
				// the next trigger.
				status = DisasterSkill2Status.Prepare;
			}
		}
	}

	public override void initialize(Dictionary<string, object> parameters)
	{
		base.initialize(parameters);

		_nodes = new ExtendList<DisasterSkill2Object>();
	}

	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);

		status = DisasterSkill2Status.Prepare;
	}
	
	public override void update(float dt)
	{
		base.update(dt);
		
		if (_status == DisasterSkill2Status.Stay)
		{
			foreach (DisasterSkill2Object o in _nodes.ToArray)
			{
				// This frame's distance is dt times the skill move speed times a global factor.
				double moveDistance = dt  * disaster.skillMoveSpeed * EduParameter.DisasterSpeedCF;
				o.node.xy += o.speedVector * (float)moveDistance;
			}
			
			_currentInterval += dt;
			if (_currentInterval >= _interval)
			{
				_currentInterval = 0;
				createNodes();
			}

			_currentDelay += dt;
			if (_currentDelay >= _delay)
			{
				status = DisasterSkill2Status.Over;
			}
		}

		foreach (DisasterSkill2Object o in _nodes.ToArray)
		{
			updateContactWithHuman(dt,o);
		}
	}
	
	public override void stop()
	{
		base.stop();
	}
	
	public override void triggerSkill()
	{
		if (status == DisasterSkill2Status.Prepare)
		{
			status = DisasterSkill2Status.Stay;
		}
		base.triggerSkill();
	}
	
	private void updateContactWithHuman(float dt,DisasterSkill2Object o)
	{
		unitMgr.checkContactByBoxWithDisasterSkill(o.nodeObject.contactBox,disaster);
	}
	
	private void createNodes()
	{
		int count = disasterData.skillConfig.count;
		// Copies are spaced evenly around a circle from a random start angle; with count 4,
		// changeR is π/2, so copies head out at initR, initR+π/2, initR+π and initR+3π/2.
		float initR = (float)Math.PI * FloatConvert.toCCRandom01(2);
		float changeR = (float)Math.PI * 2 / count;
		for (int i = 0; i < count; i++)
		{
			DisasterNode node = DisasterNode.CreateInstance();
            mainNode.worldNode.disasterNode.AddChild(node);
			SkeletonAnimation_Init.getSkeletonAnimationGGraph("disaster"+disasterData.id,1f,node.saGraph);

			// Every copy starts at the disaster's current position.
			node.xy = disaster.node.xy;
			node.saGraph.visible = true;
				
			DisasterNodeObject no = new DisasterNodeObject();
			no.startWithNode(node);
			no.disasterData = disasterData;
			no.playHoldAni();
				
			DisasterSkill2Object o = new DisasterSkill2Object(initR+i*changeR,node,no);
			_nodes.Add(o);
		}
	}
}
