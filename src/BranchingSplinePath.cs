/*
 * Serializable base record holding a spline reference and a Forwards or Backwards direction. The
 * protected and single-argument constructors set Forwards, and the two-argument one takes the
 * direction explicitly.
 */
using UnityEngine;

[System.Serializable]
public class BranchingSplinePath 
{
	
	public enum Direction{Forwards = 0, Backwards = 1};

	public Spline spline;
	public Direction direction;
	
	protected BranchingSplinePath()
	{
		spline = null;
		direction = BranchingSplinePath.Direction.Forwards;
	}
	
	public BranchingSplinePath(Spline spline)
	{
		this.spline = spline;
		direction = BranchingSplinePath.Direction.Forwards;
	}
	public BranchingSplinePath(Spline spline, BranchingSplinePath.Direction direction)
	{
		this.spline = spline;
		this.direction = direction;
	}
	
}
