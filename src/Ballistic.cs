/*
 * Provides projectile helpers that use the magnitude of Physics.gravity.y with no air resistance.
 * Angles are in degrees, and horizontal distance is measured along x only.
 */
using UnityEngine;

public class Ballistic
{
	/// <summary>
	/// Returns the steeper of the two launch angles that hit the target. Example: v=10, g=9.81,
	/// dx=5, dy=0 gives sqrt(10000-2405.9)=87.14, then atan((100+87.14)/49.05)=75.3 degrees. An
	/// unreachable target makes the root negative and the result NaN.
	/// </summary>
	public static float BallisticArc(Vector2 start, Vector2 target, float velocity)
	{
		float speedSqr = velocity * velocity;
		float gravity = Mathf.Abs(Physics.gravity.y);
		float dx = Mathf.Abs(target.x - start.x);
		float dy = target.y - start.y;
		// Uses the + root of the quadratic in tan(angle), which selects the high arc.
		float angle = Mathf.Atan((speedSqr + Mathf.Sqrt(speedSqr * speedSqr - gravity * (gravity * dx * dx + 2f * dy * speedSqr))) / (gravity * dx));
		return angle * Mathf.Rad2Deg;
	}

	/// <summary>
	/// Solves range = v² sin(2θ)/g for the low angle; atan(s/sqrt(1-s²)) equals asin(s). Example:
	/// g=9.81, R=5, v=10 gives s=0.4905, asin=29.37 degrees, halved to 14.69. For s above 1 the
	/// result is NaN.
	/// </summary>
	public static float BallisticArc2(float range, float velocity)
	{
		float gravity = Mathf.Abs(Physics.gravity.y);
		float sinValue = gravity * range / (velocity * velocity);
		return Mathf.Atan(sinValue / Mathf.Sqrt(1f - sinValue * sinValue)) * Mathf.Rad2Deg / 2f;
	}

	/// <summary>
	/// Converts the distance to flight time through the horizontal speed, then applies y = v sinθ t
	/// − g t²/2.
	/// </summary>
	public static float BallisticHeightByDistance(float angle, float velocity, float distance)
	{
		float horizontalSpeed = velocity * Mathf.Cos(angle * Mathf.Deg2Rad);
		float time = distance / horizontalSpeed;
		return velocity * Mathf.Sin(angle * Mathf.Deg2Rad) * time - 0.5f * Mathf.Abs(Physics.gravity.y) * time * time;
	}

	public static float BallisticHeightByTime(float angle, float velocity, float time)
	{
		return velocity * Mathf.Sin(angle * Mathf.Deg2Rad) * time - 0.5f * Mathf.Abs(Physics.gravity.y) * time * time;
	}

	public static float BallisticDistanceByTime(float angle, float velocity, float time)
	{
		float distance = velocity * Mathf.Cos(angle * Mathf.Deg2Rad);
		distance *= time;
		return distance;
	}

	/// <summary>
	/// Gives the maximum level-ground range, reached at 45 degrees: force 10 with g 9.81 gives
	/// 10.19.
	/// </summary>
	public static float BallisticRange(float force)
	{
		float gravity = Mathf.Abs(Physics.gravity.y);
		return force * force / gravity;
	}
}
