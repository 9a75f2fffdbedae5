/*
 * Each frame, places and orients this object on the spline at the point nearest the target
 * transform, shifted along the parameter by offset. The nearest-point parameter plus offset is
 * wrapped into 0..1 before position and orientation are sampled.
 */
using UnityEngine;

[AddComponentMenu("SuperSplines/Animation/Closest Point Animator")]
public class SplineAnimatorClosestPoint : MonoBehaviour
{
	public Spline spline;
	public Transform target;
	public float offset;
	public WrapMode wMode = WrapMode.Clamp;
	/// <summary>
	/// Passed as the iteration count to GetClosestPointParam.
	/// </summary>
	public int iterations = 5;
	public float diff = 0.5f;


	void Update()
	{
		if(target == null || spline == null) return;
		float passedTime = WrapValue(spline.GetClosestPointParam(target.position,iterations)+offset, 0, 1, wMode);
		transform.position = spline.GetPositionOnSpline(passedTime);
		transform.rotation = spline.GetOrientationOnSpline(passedTime);
	}

	
	
	/// <summary>
	/// Once and ClampForever clamp, so 1.2 gives 1. Default and Loop repeat, so 1.2 gives 0.2.
	/// PingPong bounces, so 1.2 gives 0.8. Clamp, the field default, matches no case and returns v
	/// as is.
	/// </summary>
	private float WrapValue (float v, float start, float end, WrapMode wMode)
	{
		switch (wMode)
		{
		case WrapMode.Once:
		case WrapMode.ClampForever:
			return Mathf.Clamp(v,start,end);
		case WrapMode.Default:
		case WrapMode.Loop:
			return Mathf.Repeat(v,end-start)+start;
		case WrapMode.PingPong:
			return Mathf.PingPong(v,end-start)+start;
		default:
			return v;
		}
	}
	
}
