/*
 * Pairs a spline, inherited from BranchingSplinePath, with a float position on it and a travel
 * direction. Direction is Forwards unless the three-argument constructor gets false, and Forward
 * reports it as a bool.
 */
using UnityEngine;

[System.Serializable]
public class BranchingSplineParameter: BranchingSplinePath
{
	
	
	public float parameter;
	
	public BranchingSplineParameter()
	{
		this.spline = null;
		this.parameter = 0f;
		this.direction = BranchingSplinePath.Direction.Forwards;
	}
	
	public BranchingSplineParameter(Spline spline, float parameter)
	{
		this.spline = spline;
		this.parameter = parameter;
		this.direction = BranchingSplinePath.Direction.Forwards;
	}
	
	public BranchingSplineParameter(Spline spline, float parameter, bool forward)
	{
		this.spline = spline;
		this.parameter = parameter;
		// The bool maps true to Forwards and false to Backwards.
		this.direction = forward?BranchingSplinePath.Direction.Forwards:BranchingSplinePath.Direction.Backwards;
	}
	
	public bool Forward{get{return this.direction == BranchingSplinePath.Direction.Forwards;}}
}
