/*
 * Uses trigger enter and exit events to track whether the character touches a Ladder and how many
 * LadderLand triggers it is inside, and moves the CharacterController while it climbs. Entering a
 * Ladder trigger latches that ladder and takes its climb direction; leaving any Ladder trigger
 * unlatches. UpdateLadder turns the input axes into movement along that direction plus sideways
 * motion. It reads curLadder, so it needs a latched ladder.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class SWAT_UseLadder : MonoBehaviour 
{
	 /// <summary>
	 /// Units per second, applied to the combined climb and lateral movement.
	 /// </summary>
	 public float ClimbSpeed;
    private Vector3 ClimbDirction;

    /// <summary>
    /// The distinct LadderLand triggers currently overlapped; isOnLadderLand stays true until every
    /// one of them has been exited.
    /// </summary>
    private List<GameObject> LadderLand = new List<GameObject>();
    private CharacterController cc;
    private Vector3 MoveVertical;
    private Vector3 MoveLateral;
    private Vector3 LadderMovement;

    private Ladder curLadder;

	void Awake()
	{
		cc = GetComponent<CharacterController>();
	}
	
    private bool isOnLadderLand;

    void OnTriggerEnter(Collider other)
    {

        if (string.Equals(other.tag, "LadderLand"))
        {
            if (!LadderLand.Contains(other.gameObject))
            {
                LadderLand.Add(other.gameObject);
            }
            isOnLadderLand = true;
        }
        if (string.Equals(other.tag, "Ladder"))
        {
            // Entering another ladder replaces the current one.
            LatchLadder(other.gameObject, other);
        }
    }

    public bool LatchedToLadder;
    void LatchLadder(GameObject gameObject, Collider other)
    {
        LatchedToLadder = true;
        curLadder = other.GetComponent<Ladder>();
        ClimbDirction = curLadder.Dirction;
    }

    void OnTriggerExit(Collider other)
    {
        if (string.Equals(other.tag, "LadderLand"))
        {
            if (LadderLand.Contains(other.gameObject))
            {
                LadderLand.Remove(other.gameObject);
            }
            if (LadderLand.Count <= 0)
            {
                isOnLadderLand = false;
            }
        }
        if (string.Equals(other.tag, "Ladder"))
        {
            // Leaving any ladder trigger unlatches, even if another ladder is still being touched.
            UnLatchLadder();
        }
    }

    void UnLatchLadder()
    {
        curLadder = null;
        LatchedToLadder = false;
    }

    public void UpdateLadder(float axisX,float axisY)
    {
        MoveVertical = ClimbDirction.normalized;
        MoveVertical *= axisY;
        // When the character faces the same way as the ladder's forward (dot above 0), positive
        // axisY moves toward downPoint instead of upPoint.
        if (Vector3.Dot(curLadder.transform.forward, transform.forward) > 0)
        {
            MoveVertical = -MoveVertical;
        }
        // On a landing, axisY also moves the character forward in its own frame; otherwise only
        // sideways movement is added.
        if (isOnLadderLand)
        {
            MoveLateral = new Vector3(axisX, 0, axisY);
        }
        else
        {
            MoveLateral = new Vector3(axisX, 0, 0);
        }
        MoveLateral = transform.TransformDirection(MoveLateral);
        LadderMovement = MoveVertical + MoveLateral;
        // Example: with axisY 1, axisX 0 and ClimbSpeed 2 off a landing, the character moves about
        // 2 units per second along the climb direction.
        cc.Move(LadderMovement * ClimbSpeed * Time.deltaTime);
    }
}
