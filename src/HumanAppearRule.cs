/*
 * Spawns groups of humans for HumanRule. Each frame it ticks its list of HumanAppearRuleObject
 * schedulers, which call back into createHuman to place a randomly sized group around a point.
 * Schedulers flagged deleteLater are dropped once they reach PrepareStay. Both createHuman
 * overloads take locus records from mainData and hand them to unitMgr.createHuman: one sends the
 * group to a target position, the other along a fixed heading. The list exists only between start
 * and stop.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HumanAppearRule : HumanRule
{
	/// <summary>
	/// Twice the base margin, so the edge strips built in HumanRule.startGame sit 100 units outside
	/// the node and are 100 deep.
	/// </summary>
	protected override float space
	{
		get { return 100; }
	}
	
	private ExtendList<HumanAppearRuleObject> _objs;

	private HumanAppearConfig _appearConfig;
	
	public HumanAppearRule(Dictionary<string, object> parameters) : base(parameters)
	{
		
	}

	public override void start()
	{
		base.start();
		
		_objs = new ExtendList<HumanAppearRuleObject>();
	}
	
	public override void stop()
	{
		// Stops each object over a copy of the list; the objects stay in the list with their rule
		// and config links cleared.
		foreach (var obj in _objs.ToArray)
		{
			obj.stop();
		}

		base.stop();
	}

	protected override void updateHuman(float dt)
	{
		var needRemove = false;
		
		// Iterates a snapshot, and removal waits until after the loop, so the list is never
		// changed while it is being enumerated.
		foreach (var obj in _objs.ToArray)
		{
			obj.update(dt);

			// A flagged object is kept until it is between waves, so a Stay phase already under
			// way finishes spawning before the object goes.
			if (obj.deleteLater && obj.status == HumanAppearRuleStatus.PrepareStay)
			{
				needRemove = true;
			}
		}

		if (needRemove)
		{
			_objs.RemoveAll(x 
				=> x.deleteLater && x.status == HumanAppearRuleStatus.PrepareStay);
		}
	}

	public void createHuman(HumanAppearConfigObject obj, Vector2 sp, Vector2 tp)
	{
		var minCount = obj.minCount;
		// Group size is minCount plus a random index over the spread, e.g. minCount 2 and maxCount
		// 6 gives toCCRandomIndex(4) + 2.
		var randomCount = IntConvert.toCCRandomIndex(obj.maxCount - minCount) + minCount;
		
		for (int i = 0; i < randomCount; i++)
		{
			// Offset: a distance between minRadius and maxRadius, scaled by mainNode.meter, in a
			// direction from a random angle of up to 6.2831855, a full turn in radians. The same
			// offset moves both the spawn point and the target, so each human keeps its place in
			// the group while walking.
			var ep = (obj.minRadius+ FloatConvert.toCCRandom01(obj.maxRadius - obj.minRadius)) * mainNode.meter * FloatConvert.toV2(FloatConvert.toCCRandom01(6.2831855f));

			var locusData = mainData.popHumanLocusData();
			// Position locus: the human walks to tp shifted by its own offset.
			locusData.type = HumanLocusDataType.Postion;
			locusData.prepare = false;
			locusData.pos = tp + ep;
			locusData.speedRate = obj.speedRate;
			
			unitMgr.createHuman(sp + ep, locusData);
		}
	}

	/// <summary>
	/// Unlike the overload above, the group gathers around a fixed appear point, and the locus
	/// carries o.radian as a heading instead of a target position.
	/// </summary>
	public void createHuman(HumanAppearConfigObject obj, HumanAppearObject o)
	{
		var minCount = obj.minCount;
		var randomCount = IntConvert.toCCRandomIndex(obj.maxCount - minCount) + minCount;

		for (int i = 0; i < randomCount; i++)
		{
			var ep = (obj.minRadius+ FloatConvert.toCCRandom01(obj.maxRadius - obj.minRadius)) * mainNode.meter * FloatConvert.toV2(FloatConvert.toCCRandom01(6.2831855f));

			var locusData = mainData.popHumanLocusData();
			locusData.type = HumanLocusDataType.Radian;
			locusData.prepare = false;
			locusData.speedRate = obj.speedRate;
			locusData.radian = o.radian;
			
			unitMgr.createHuman(o.pos + ep, locusData);
		}	
	}

	protected override void onUpgradeHumanAppearLevelEvent()
	{
		
	}
	
	public override void getStartAndTargetXY(out Vector2 sp, out Vector2 tp)
	{
		// Each start strip has one fixed target. In strip order top, left, bottom, right, top goes
		// to right, left to bottom, bottom to left and right to top, so target is 3 minus start.
		int startIndex = IntConvert.toCCRandomIndex(4);

		int targetIndex = 0;
		if (startIndex == 0)
		{
			targetIndex = 3;
		}else if (startIndex == 1)
		{
			targetIndex = 2;
		}else if (startIndex == 2)
		{
			targetIndex = 1;
		}else if (startIndex == 3)
		{
			targetIndex = 0;
		}

		sp = getXY(startIndex);
		tp = getXY(targetIndex);
	}
}
