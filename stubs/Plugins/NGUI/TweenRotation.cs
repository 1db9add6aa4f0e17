// Stand-in for NGUI (not available here): TweenRotation, tweens its object's local rotation between two sets of
// Euler angles, each angle turning the short way round.
using UnityEngine;

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		Vector3 turn = new Vector3(Turn(from.x, to.x), Turn(from.y, to.y), Turn(from.z, to.z));
		transform.localRotation = Quaternion.Euler(from + turn * factor);
	}

	// the angle from a to b, between -180 and 180
	static float Turn(float a, float b)
	{
		float d = (b - a) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.from = go.transform.localRotation.eulerAngles;
		comp.to = rot.eulerAngles;
		if (duration <= 0f) comp.Sample(1f, false);
		return comp;
	}
}
