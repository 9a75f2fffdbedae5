/*
 * Gives the unit vector from downPoint to upPoint; it is worked out on the first read of Dirction
 * and then kept.
 */
using UnityEngine;

public class Ladder : MonoBehaviour 
{
    public GameObject upPoint;
    public GameObject downPoint;
	
    private Vector3 dirction = Vector3.zero;
    public void ClimbDirction()
    {
        dirction = (upPoint.transform.position - downPoint.transform.position).normalized;
    }
	
    public Vector3 Dirction 
    {
        get
        {
            // Zero means not yet worked out. If the two points are in the same place, the
            // normalized result is still zero, so it is worked out again on every read.
            if (dirction == Vector3.zero)
            {
                ClimbDirction();
            }
            return dirction;
        }
    }
}
