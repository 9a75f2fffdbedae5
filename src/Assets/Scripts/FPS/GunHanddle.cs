using Assets.Scripts.FPS;
using UnityEngine;

namespace Assets.SWAT.GamePlay.CharacterRobot
{
    /// <summary>
    /// The player's rifle: shows the chosen weapon, fires along the FPS camera, zooms and switches
    /// the infrared sight.
    /// </summary>
    public class GunHanddle : MonoBehaviour
    {
        public Gun CurrentGun = new Gun();

        public GameObject InfraredView;

        // Radius and lifetime of the "Bullet" trigger left at the impact point for NPCs to notice.
        public float BulletRadius = 0.2f;
        public float BulletLife = 1f;

        private bool infraredOn;
        private float fieldOfView;

        void Start()
        {
            fieldOfView = GameManager.instance.FPSCamera.GetComponent<Camera>().fieldOfView;
            ShowWeapon();
        }

        public void Shoot()
        {
            Transform fps = GameManager.instance.FPSCamera.transform;
            RaycastHit hit;
            if (Physics.Raycast(fps.position, fps.forward, out hit))
            {
                BaseNPC npc = hit.collider.GetComponentInParent<BaseNPC>();
                if (npc)
                {
                    npc.Hit(hit.collider.CompareTag("Head"));
                }
                CarStatus car = hit.collider.GetComponentInParent<CarStatus>();
                if (car)
                {
                    car.Hit();
                }

                GameObject bullet = new GameObject("Bullet");
                bullet.tag = "Bullet";
                bullet.transform.position = hit.point;
                SphereCollider sphere = bullet.AddComponent<SphereCollider>();
                sphere.isTrigger = true;
                sphere.radius = BulletRadius;
                Destroy(bullet, BulletLife);
            }
            Global.isShake = true;
        }

        /// <summary>
        /// Toggles the scope: the zoom view replaces the gun and crosshair, at the slider's last
        /// factor; zooming out restores the unzoomed view.
        /// </summary>
        public void Zoom()
        {
            CurrentGun.Zooming = !CurrentGun.Zooming;
            GameManager.instance.GunZoom.SetActive(CurrentGun.Zooming);
            GameManager.instance.Crosshair.SetActive(!CurrentGun.Zooming);
            GetComponent<SWAT_PlayerControler>().HideGun(!CurrentGun.Zooming);
            Zoom(CurrentGun.Zooming ? Mathf.Max(1, GameManager.instance.curZoom) : 1);
            Infrared();
        }

        public void Zoom(float factor)
        {
            GameManager.instance.FPSCamera.GetComponent<Camera>().fieldOfView = fieldOfView / factor;
        }

        /// <summary>
        /// Moves to the next weapon owned as the gun shop counts it.
        /// </summary>
        public void SwitchGun()
        {
            int index = Global.weaponIndex;
            do
            {
                index = (index + 1) % Data.weaponList.Count;
            }
            while (!GunShop.IsOwned(Data.weaponList[index]));
            Global.weaponIndex = index;
            Global.CurWeapon = Data.weaponList[index];
            ShowWeapon();
        }

        /// <summary>
        /// The infrared view shows only while zoomed with the infrared sight on.
        /// </summary>
        public void Infrared()
        {
            InfraredView.SetActive(CurrentGun.Zooming && infraredOn);
        }

        public void InfraredTarget()
        {
            infraredOn = !infraredOn;
            Infrared();
        }

        void ShowWeapon()
        {
            for (int i = 0; i < GameManager.instance.weapons.Length; i++)
            {
                GameManager.instance.weapons[i].SetActive(i == Global.weaponIndex);
            }
        }
    }
}
