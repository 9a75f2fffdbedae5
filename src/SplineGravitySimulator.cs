/*
 * Replaces Unity gravity, which Start switches off, with a pull toward the nearest spline point.
 * The force falls off with the square of the distance to that point.
 */
using UnityEngine;

[AddComponentMenu("SuperSplines/Animation/Gravity Animator")]
public class SplineGravitySimulator : MonoBehaviour
{
	public Spline spline;
	public float gravityConstant = 9.81f;
	
	public int iterations = 5;
	
	void Start()
	{
		GetComponent<Rigidbody>().useGravity = false;
	}
	
	void FixedUpdate()
	{
		if(GetComponent<Rigidbody>() == null || spline == null) return;
		
		
		Vector3 n_point =spline.GetPositionOnSpline( spline.GetClosestPointParam(GetComponent<Rigidbody>().position,iterations));
		
		Vector3 gravDir = n_point-GetComponent<Rigidbody>().position;
		
		// gravDir scaled by its length to the power -3 is a unit direction over distance squared.
		// At 2 units away the force is gravityConstant*mass/4.
		Vector3 gravity =  gravDir*Mathf.Pow(gravDir.magnitude,-3)*gravityConstant*GetComponent<Rigidbody>().mass;
		
		GetComponent<Rigidbody>().AddForce(gravity);
	}

}
