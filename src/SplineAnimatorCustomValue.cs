/*
 * Advances passedTime by speed each frame, wraps passedTime plus offSet into 0..1, and puts the
 * object at that parameter on the spline. The spline's custom value there blends the material
 * colour from red at 0 to blue at 1.
 */
using UnityEngine;

[AddComponentMenu("")]
[RequireComponent(typeof(MeshRenderer))]
public class SplineAnimatorCustomValue : MonoBehaviour
{
	public Spline spline;
	public float offSet;
	public float passedTime;
	public WrapMode wrapMode = WrapMode.Clamp;
	public float speed = 1f;


	// Update is called once per frame
	void Update () 
	{
		// passedTime itself grows without bound; only the sampled copy is wrapped.
		passedTime+=Time.deltaTime * speed;
		float tempTime = WrapValue(passedTime+offSet, 0, 1, wrapMode);
		float value = spline.GetCustomValueOnSpline(tempTime);
		transform.position = spline.GetPositionOnSpline(tempTime);
		transform.rotation = spline.GetOrientationOnSpline(tempTime);
		GetComponent<Renderer>().material.color = Color.red*(1-value)+Color.blue*value;
	}

	/// <summary>
	/// With the default Clamp mode no case matches, so the value comes back unwrapped.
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
