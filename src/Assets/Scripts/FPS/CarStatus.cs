using UnityEngine;

namespace Assets.Scripts.FPS
{
    /// <summary>
    /// A car the gun can wreck; a target car counts toward the mission's ShootCar.
    /// </summary>
    public class CarStatus : MonoBehaviour
    {
        public bool isTarget;
        public int score;

        private bool destroyed;

        /// <summary>
        /// Only the first hit counts; the wrecked car stops where it is.
        /// </summary>
        public void Hit()
        {
            if (destroyed)
            {
                return;
            }
            destroyed = true;
            GameManager.instance.DestroyCar(score, isTarget);
            GetComponent<CarAnimator>().enabled = false;
        }
    }
}
