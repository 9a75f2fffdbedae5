/*
 * Spins the first child's rigidbody about y for display. While the item is dragged, horizontal
 * movement adds torque. Otherwise Update turns it at 15 degrees per second in a direction chosen
 * by the last strong drag.
 */
using UnityEngine;

public class WeaponItem : MonoBehaviour {
	public Rigidbody weapon;
	private Vector3 torque;
	private Vector3 defaultRotationSpeed = new Vector3(0f,15f,0);
	
	private Vector3 torqueBase = new Vector3(0,10,0);
	private bool isDraging = false;
	private bool isRight;
	void Awake () {
		weapon = transform.GetChild (0).GetComponent<Rigidbody> ();
	}

	void OnDragEnd () {
		isDraging = false;
	}

	void OnDrag (Vector2 delta) {
		// Drags within ±0.5 on x leave the idle direction as it was; it starts as +15 about y.
		if (delta.x > 0.5f) {
			isRight = true;
		} else if (delta.x < -0.5f) {
			isRight = false;
		}
		// A drag of 5 on x adds torque of -10 around y, opposite in sign to delta.x.
		torque = new Vector3(0,-delta.x/5*torqueBase.y,0);
		weapon.AddTorque (torque);
	}

	void OnDragStart () {
		isDraging = true;
	}

	void Update () {
		if (isDraging) {
			return;
		}
		if (isRight) {
			weapon.transform.Rotate(-defaultRotationSpeed * Time.deltaTime);
		} else {
			weapon.transform.Rotate(defaultRotationSpeed * Time.deltaTime);
		}
	}
}
