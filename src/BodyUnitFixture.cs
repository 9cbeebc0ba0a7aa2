/*
 * Provides box geometry for polygon colliders, a MonoBehaviour that relays Unity physics messages
 * to its BodyUnit, and the axis factors used to convert node offsets into collider offsets.
 */
using UnityEngine;

public static class RigidHelper
{
	public static void setPath(this PolygonCollider2D collider, float width, float height)
	{
		collider.setPath(width, height, Vector2.zero);
	}

	public static void setPath(this PolygonCollider2D collider, float width, float height, Vector2 offset, float radian = 0)
	{
		collider.SetPath(0, getPoints(width, height, radian));
		collider.offset = offset;
	}


	/// <summary>
	/// Returns the four corners of a 2·width by 2·height box centered on the origin, rotated by
	/// radian. For example, with width 1, height 2 and π/2, the corner (-1, -2) becomes (2, -1).
	/// </summary>
	public static Vector2[] getPoints(float width, float height, float radian = 0)
	{
		float cos = Mathf .Cos(radian);
		float sin = Mathf .Sin(radian);

		Vector2[] _points = new Vector2[4];
		_points[0] = new Vector2(-width, -height);
		_points[1] = new Vector2(+width, -height);
		_points[2] = new Vector2(+width, +height);
		_points[3] = new Vector2(-width, +height);
		
		for (int i = 0; i < _points.Length; i++)
		{
			var vector2 = _points[i];
			float x1 = cos * vector2.x - sin * vector2.y;
			float y1 = sin * vector2.x + cos * vector2.y;
			_points[i] = new Vector2(x1 ,y1);
		}

		return _points;
	}
}

/// <summary>
/// Forwards all six trigger and collision messages to unit, which is set in
/// BodyUnit.createExtraParts and cleared in deleteExtraParts.
/// </summary>
public class UnitNode : MonoBehaviour
{
	public BodyUnit unit;

	public static string className = "UnitNode";

	private void OnTriggerEnter2D(Collider2D other)
	{
		unit.OnTriggerEnter2D(other);
	}

	private void OnTriggerStay2D(Collider2D other)
	{
		unit.OnTriggerStay2D(other);
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		unit.OnTriggerExit2D(other);
	}

	private void OnCollisionEnter2D(Collision2D coll)
	{
		unit.OnCollisionEnter2D(coll);
	}

	private void OnCollisionStay2D(Collision2D coll)
	{
		unit.OnCollisionStay2D(coll);
	}

	private void OnCollisionExit2D(Collision2D coll)
	{
		unit.OnCollisionExit2D(coll);
	}
}

public class BodyUnitFixture
{
	public const float OffsetRateX = 1;
	/// <summary>
	/// Flips the y axis between FairyGUI node coordinates and physics offsets.
	/// </summary>
	public const float OffsetRateY = -1;
}
