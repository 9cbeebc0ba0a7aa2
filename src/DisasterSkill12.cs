/*
 * Drives a timed beam skill on a disaster unit through a None, Prepare, Stay, Over cycle.
 * triggerSkill starts the cycle from None. update advances _currentDelay each frame and moves to
 * the next phase once it reaches the _delay chosen by the status setter; the setter also plays the
 * matching animation and toggles the disaster's flags. During Stay, while the disaster is not
 * being dragged, the line from the "jiguang" bone to the "box3" bone becomes two parallel rays
 * that the unit manager checks for contacts.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using Spine;
using Spine.Unity;
using UnityEngine;

public class DisasterSkill12:DisasterSkill
{
	/// <summary>
	/// Time spent in the current phase; reset to 0 on every real status change.
	/// </summary>
	private float _currentDelay;

	private float _delay;
	
	private DisasterSkill12Status _status;
	/// <summary>
	/// Setting the status it already has does nothing, so entry actions run once per change.
	/// </summary>
	private DisasterSkill12Status status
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

			if (_status == DisasterSkill12Status.None)
			{
				disasterNodeObject.playHoldAni();
			}
			else if (_status == DisasterSkill12Status.Prepare)
			{
				disaster.registerSkill();
				// The value returned by the prepare animation becomes the length of the Prepare
				// phase.
				_delay = disasterNodeObject.playHoldPrepareAni();
				disaster.ignoreHomingFollow = true;
				disaster.ignoreNodeScaleX = true;
				startMoveRate();
			}
			else if (_status == DisasterSkill12Status.Stay)
			{
				// Stay lasts three times the value returned by the hold animation.
				_delay = disasterNodeObject.playHoldAni() * 3f;

				if (_test)
				{
					foreach (DisasterSkill12Object o in _objs)
					{
						o.node.visible = true;
					}
				}

				disaster.DisasterNode_PositionChangedEvent();
			}
			else if (_status == DisasterSkill12Status.Over)
			{
				_delay = disasterNodeObject.playHoldOverAni();

				if (_test)
				{
					foreach (DisasterSkill12Object o in _objs)
					{
						o.node.visible = false;
					}
				}
				
				// Over undoes what Prepare set up: the skill registration, the move rate and both
				// ignore flags.
				disaster.removeRegisterSkill();
				stopMoveRate();
				disaster.ignoreHomingFollow = false;
				disaster.ignoreNodeScaleX = false;
			}
		}
	}

	private ExtendList<DisasterSkill12Object> _objs;

	private bool _test = false;

	public override void initialize(Dictionary<string, object> parameters)
	{
		base.initialize(parameters);
		
		_objs = new ExtendList<DisasterSkill12Object>();
		_test = false;
	}

	public override void startWithUnit(Unit unit)
	{
		base.startWithUnit(unit);
		
		// A single beam object is built, pairing a root bone and a tip bone so their positions can
		// be read each frame.
		Bone b1 = disaster.sa.skeleton.FindBone("box3");
		DisasterSkill12Object o = new DisasterSkill12Object();
		o.sa = disaster.sa;
		o.bone = b1;
		o.root = disaster.sa.skeleton.FindBone("jiguang");
		_objs.Add(o);

		if (_test)
		{
			EducationUI.UnitCollideNode collideNode = EducationUI.UnitCollideNode.CreateInstance();
			disasterNode.parent.AddChild(collideNode);
			collideNode.visible = false;
			o.node = collideNode;
		}
	}

	public override void update(float dt)
	{
		base.update(dt);

		if (_status == DisasterSkill12Status.Prepare)
		{
			_currentDelay += dt;
			if (_currentDelay >= _delay)
			{
				status = DisasterSkill12Status.Stay;
			}
		}
		else if (_status == DisasterSkill12Status.Stay)
		{
			_currentDelay += dt;
			if (_currentDelay >= _delay)
			{
				status = DisasterSkill12Status.Over;
			}
		}
		else if (_status == DisasterSkill12Status.Over)
		{
			_currentDelay += dt;
			if (_currentDelay >= _delay)
			{
				status = DisasterSkill12Status.None;
			}
		}
		
		// Phase timers keep advancing while the disaster is dragged; only the contact checks are
		// skipped.
		if (disaster.dragging)
		{
			return;
		}
		
		if (_status == DisasterSkill12Status.Stay)
		{
			foreach (DisasterSkill12Object o in _objs.ToArray)
			{
				updateContactByObject(o);
			}
		}
	}
	
	public override void stop()
	{
		base.stop();
	}

	public override void triggerSkill()
	{
		// The cycle only starts from None, so triggering mid-cycle does not restart it;
		// base.triggerSkill runs either way.
		if (status == DisasterSkill12Status.None)
		{
			status = DisasterSkill12Status.Prepare;
		}
		base.triggerSkill();
	}

	private void updateContactByObject(DisasterSkill12Object obj)
	{
		Vector2 p1 = disaster.nodeObject.getXYByBone(obj.root, obj.sa.graph);
		Vector2 p2 = disaster.nodeObject.getXYByBone(obj.bone, obj.sa.graph);
		// r is the beam's direction from root to tip. The rays start 40 units from the root, a
		// quarter turn from r on each side, and both run along r, so they bracket a band about 80
		// wide.
		float r = Vector2Convert.radian(p1, p2);
		Vector2 v1 = FloatConvert.toV2(r);
		int markValue = 40;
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
