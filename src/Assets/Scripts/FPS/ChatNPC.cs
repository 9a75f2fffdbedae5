using UnityEngine;

namespace Assets.Scripts.FPS
{
    /// <summary>
    /// Stands chatting where it was spawned until something makes it respond.
    /// </summary>
    public class ChatNPC : BaseNPC
    {
        protected override void Start()
        {
            type = NPCType.Chat;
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
    }
}
