using UnityEngine;

/// <summary>
/// Drives a car along its road from start to end, facing along it, then removes the car.
/// </summary>
public class CarAnimator : MonoBehaviour
{
    public Spline spline;
    // Fraction of the road covered per second.
    public float speed = 0.05f;

    private float passed;

    void Update()
    {
        passed += Time.deltaTime * speed;
        transform.position = spline.GetPositionOnSpline(passed);
        transform.rotation = spline.GetOrientationOnSpline(passed);
        if (passed >= 1f)
        {
            Destroy(gameObject);
        }
    }
}
