using UnityEngine;

namespace Assets.Scripts.FPS
{
    /// <summary>
    /// Held by an enemy: stays where it is and never responds. Its death fails the mission as
    /// KillHostage.
    /// </summary>
    public class Hostage : BaseNPC
    {
        protected override void Start()
        {
            type = NPCType.Hostage;
            base.Start();
        }

        /// <summary>
        /// Skips updates while the game is near paused or while this NPC's camera is on.
        /// </summary>
        void FixedUpdate()
        {
            if (Time.timeScale < 0.2f || camera.enabled)
            {
                return;
            }
            UpdateNpc();
        }

        public override void Chain()
        {
        }
    }
}
