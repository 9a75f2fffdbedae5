/*
 * Spawns a pair of random cars, one on each of the first two roads, each time a countdown runs
 * out. The countdown goes back to splineIntervel and drops by 0.005 per physics step. On level 12,
 * the roads[1] car of the first pair becomes the target: it gets map type 4 and an arrow, and is
 * stored as GameManager.Car.
 */
using UnityEngine;

public class CarSpawner : MonoBehaviour 
{
	public GameObject[] cars;
	public Spline[] roads;
  	public float splineIntervel = 1f;
    float Intervel = 0f;
	int num = 0;
    void FixedUpdate()
    {
		// The drop happens per FixedUpdate call, not per second. With splineIntervel 1 and a 0.02
		// s step, a pair appears every 201 steps, or about 4 seconds; the first pair appears on
		// the first step.
		Intervel -= 0.005f;
        if (Intervel < 0f)
        {
            GameObject tmp = GameObject.Instantiate(cars[Random.Range(0, cars.Length)]);
            tmp.GetComponent<CarAnimator>().spline = roads[0];
			num ++;
            GameObject tmp2 = GameObject.Instantiate(cars[Random.Range(0, cars.Length)]);
            tmp2.GetComponent<CarAnimator>().spline = roads[1];
            num++;
			// num equals 2 only right after the first pair, so only that pair's second car is made
			// the target.
			if(GameManager.instance.curLevel == 12 && num == 2)
			{
				tmp2.GetComponent<Assets.Scripts.FPS.CarStatus>().isTarget = true;
                tmp2.GetComponent<NJGMapItem>().type = 4;
				GameObject tmpArrow = Instantiate(Resources.Load("Arrow"), tmp2.transform.position + new Vector3(0,3,0), Quaternion.identity) as GameObject;
                tmpArrow.transform.parent = tmp2.transform;
                GameManager.instance.Car = tmp2;
			}

            Intervel = splineIntervel;
        }
    }
}
