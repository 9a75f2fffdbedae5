using UnityEngine;

namespace Assets.Scripts.SWAT
{
    /// <summary>
    /// Keep rotating on Y & Z axis zero only for X axis to we can switch prefab to ragdoll
    /// </summary>
    public class KeepYZRotation : MonoBehaviour
    {

        private Transform mTransform;

        private Vector3 rotation;

        private void Awake()
        {
            mTransform = transform;
        }

        // Update is called once per frame
        private void Update()
        {
            rotation = mTransform.localEulerAngles;
            rotation.y = rotation.z = 0;
            mTransform.localEulerAngles = rotation;
        }

    }
}
