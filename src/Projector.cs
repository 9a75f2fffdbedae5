using UnityEngine;

/// <summary>
/// On start, moves backward along its forward axis for timeDuration seconds, then stops.
/// </summary>
public class Projector : MonoBehaviour 
{
	public bool move = false;
	public float timeDuration = .3f;
	public float speed = 2f;
	float timer;
	// Use this for initialization
	void Start () 
	{
		timer = 0f;
		move = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!move)
		{
			return;
		}
		timer += Time.deltaTime;
		if (timer >= timeDuration)
		{
			timer = 0;
			move = false;
		}
		// Still moves on the frame the timer runs out.
		transform.position -= transform.forward * speed * Time.deltaTime;
	}
}
