/*
 * Spins a ball animation around the disaster and uses four bones in it as rotating beams that hit
 * units. The status setter runs a None, Prepare, Stay, Over cycle started by triggerSkill, playing
 * appear, hold and disappear animations on both the disaster and the ball, and update advances the
 * phase timer. In Prepare and Stay, while the disaster is not dragged, the ball rotates each
 * frame. Each beam, from the "Dragonball" bone to a box bone, is cast as two parallel rays for the
 * unit manager.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using Spine;
using Spine.Unity;
using UnityEngine;

public class DisasterSkill6Object
{
	public SkeletonAnimation sa;
	public Bone bone;
	public Bone root;
	public EducationUI.UnitCollideNode node;
}

public class DisasterSkill6:DisasterSkill
{
	private float _currentDelay;
	private float _delay;

	/// <summary>
	/// The ball's rotation in degrees when Prepare begins, and its spin direction, +1 or -1.
	/// </summary>
	private float _startAngle;
	private float _angleRate;

	private DisasterSkill6Status _status;
	
	SkeletonAnimation _ballSa;

	private DisasterSkill6Status status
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

			if (_status == DisasterSkill6Status.None)
			{
				disasterNodeObject.playHoldAni();
				
				// The ball is hidden outside the cycle.
				_ballSa.graph.visible = false;
			}
			else if (_status == DisasterSkill6Status.Prepare)
			{
				disaster.registerSkill();
				disaster.ignoreNodeScaleX = true;
				disaster.ignoreHomingFollow = true;
				_delay = disasterNodeObject.playAppearAni();
				
				_ballSa.setAnimation("ball-appear",false,0);
				_ballSa.graph.visible = true;
				// Each cycle picks a fresh start angle and a random spin direction, so successive
				// casts differ.
				_startAngle = FloatConvert.toCCRandom01(360);
				_angleRate = (FloatConvert.toCCRandomMINUS11() > 0) ? 1 : -1;
				_ballSa.graph.rotation = _startAngle;
				
				startMoveRate();
			}
			else if (_status == DisasterSkill6Status.Stay)
			{
				// Stay runs for skillDelay rather than for the length of an animation.
				_delay = skillDelay;
				disasterNodeObject.playHoldAni();
				_ballSa.setAnimation("ball-hold",true,0);
				if (_test)
				{
					foreach (DisasterSkill6Object o in _objs)
					{
						o.node.visible = true;
					}
				}
				
				disaster.DisasterNode_PositionChangedEvent();
			}
			else if (_status == DisasterSkill6Status.Over)
			{
				_delay = disasterNodeObject.playDisappearAni();
				
				_ballSa.setAnimation("ball-disappear",false,0);
				
				if (_test)
				{
					foreach (DisasterSkill6Object o in _objs)
					{
						o.node.visible = false;
					}
				}
				
				disaster.removeRegisterSkill();
				disaster.ignoreNodeScaleX = false;
				disaster.ignoreHomingFollow = false;
				stopMoveRate();
			}
		}
	}

	private ExtendList<DisasterSkill6Object> _objs;

	private bool _test = false;

	public override void initialize(Dictionary<string, object> parameters)
	{
		base.initialize(parameters);
		
		_objs = new ExtendList<DisasterSkill6Object>();
		_test = false;
	}

	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);

		// The ball is drawn into the disaster node's backGraph child, which is made visible here.
		GGraph backGraph = disasterNode.GetChild("backGraph").asGraph;
		backGraph.visible = true;
		
		_ballSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("disaster6ball",1f,backGraph);
		_ballSa.graph.visible = false;

		// Four beam objects are built, one for each bone from box1 to box4, all measured from the
		// shared Dragonball root bone.
		for (int i = 0; i < 4; i++)
		{
			Bone b1 = _ballSa.skeleton.FindBone("box"+(i+1));
			DisasterSkill6Object o = new DisasterSkill6Object();
			o.sa = _ballSa;
			o.bone = b1;
			o.root = _ballSa.skeleton.FindBone("Dragonball");
			_objs.Add(o);

			if (_test)
			{
				EducationUI.UnitCollideNode collideNode = EducationUI.UnitCollideNode.CreateInstance();
				disasterNode.parent.AddChild(collideNode);
				collideNode.visible = false;
				o.node = collideNode;
			}
		}

		Bone ballBone = disaster.sa.skeleton.FindBone("ball");
		// Places the ball at the disaster's ball bone; the bone's world Y is negated to map the
		// skeleton's Y direction onto the graph's.
		_ballSa.graph.xy = disaster.sa.graph.xy + new Vector2(ballBone.WorldX, ballBone.WorldY * -1);
	}

	public override void update(float dt)
	{
		base.update(dt);

		if (_status == DisasterSkill6Status.Prepare)
		{
			_currentDelay += dt;
			if (_currentDelay >= _delay)
			{
				status = DisasterSkill6Status.Stay;
			}
		}
		else if (_status == DisasterSkill6Status.Stay)
		{
			_currentDelay += dt;
			if (_currentDelay >= _delay)
			{
				status = DisasterSkill6Status.Over;
			}
		}
		else if (_status == DisasterSkill6Status.Over)
		{
			_currentDelay += dt;
			if (_currentDelay >= _delay)
			{
				status = DisasterSkill6Status.None;
			}
		}
		
		if (disaster.dragging)
		{
			return;
		}
		
		if (_status == DisasterSkill6Status.Prepare || _status == DisasterSkill6Status.Stay)
		{
			// Rotation grows by value1 per second in the chosen direction; with value1 at 90 and
			// dt at 0.5, it turns 45 degrees.
			_ballSa.graph.rotation += disasterData.skillConfig.value1 * dt * _angleRate;
			foreach (DisasterSkill6Object o in _objs.ToArray)
			{
				// Multiplying by the disaster's scaleX mirrors the spin angle when the disaster is
				// flipped.
				updateContactByObject(o, _ballSa.graph.rotation* disaster.node.scaleX);
			}
		}
	}
	
	public override void stop()
	{
		// The ball reference is cleared before base.stop.
		_ballSa = null;
		base.stop();
	}

	public override void triggerSkill()
	{
		if (status == DisasterSkill6Status.None)
		{
			status = DisasterSkill6Status.Prepare;
		}
		base.triggerSkill();
	}

	private void updateContactByObject(DisasterSkill6Object obj,float angle)
	{
		Vector2 p1 = disaster.nodeObject.getXYByBone(obj.root,obj.sa.graph);
		Vector2 p2 = disaster.nodeObject.getXYByBone(obj.bone, obj.sa.graph);
		// The bone-to-bone direction plus the ball's rotation gives the beam angle. The rays start
		// 10 units from the root, a quarter turn off the beam on each side, so each beam covers a
		// band about 20 wide.
		float r = Vector2Convert.radian(p1, p2)+ FloatConvert.toRadian(angle);
		Vector2 v1 = FloatConvert.toV2(r);
		int markValue = 10;
		Vector2 v2 = FloatConvert.toV2(r+(float)Math.PI/2);
		Vector2 p3 = p1 + markValue * v2;
		unitMgr.checkContactByRayWithDisasterSkill(p3,v1,disaster);
		Vector2 v3 = FloatConvert.toV2(r-(float)Math.PI/2);
		Vector2 p4 = p1 + markValue * v3;
		unitMgr.checkContactByRayWithDisasterSkill(p4,v1,disaster);

		if (_test)
		{
			obj.node.graph.size = new Vector2(Vector2.Distance(p1, p2), markValue*2);
			obj.node.rotation = FloatConvert.toAngle(r);
			obj.node.xy = p1;
		}
	}

	private void updateContactByPoint(Vector2 p1,Vector2 p2)
	{
		float r = Vector2Convert.radian(p1, p2);
		Vector2 v1 = FloatConvert.toV2(r);
		unitMgr.checkContactByRayWithDisasterSkill(p1,v1,disaster);
	}
}
