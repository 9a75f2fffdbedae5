/*
 * Drives a BaseNPC of type MoveAround that walks toward targetPosition at MoveSpeed units per
 * second. It goes back to Idle when it gets near the target, when it hits something, or when
 * thinkTime runs out. FixedUpdate skips the update while the time scale is below 0.2 or while
 * camera is enabled.
 */
using UnityEngine;

namespace Assets.Scripts.FPS
{
    public class MoveAroundNpc : BaseNPC
    {

        float MoveSpeed = 1f;

        protected override void Start()
        {
            type = NPCType.MoveAround;
            base.Start();
        }

        void FixedUpdate()
        {
            if (Time.timeScale < 0.2f || camera.enabled)
            {
                return;
            }
            UpdateNpc();
        }

        protected override void UpdateNpc()
        {
            base.UpdateNpc();
        }

        protected override void Walk()
        {
            if (line != null && !line.stop)
            {
                transform.position = Vector3.MoveTowards(transform.position, targetPosition, MoveSpeed * Time.deltaTime);
                RotateSmooth();
                // Within 0.1 units of the target, thinkTime is set to -1. The decrement below then
                // takes it negative, so the NPC switches to Idle in this same call.
                if (Vector3.Distance(transform.position, targetPosition) < 0.1f)
                {
                    thinkTime = -1;
                }
            }

            // thinkTime counts down once per Walk call. An arrival or a collision sets it to -1,
            // which ends the walk at once.
            thinkTime--;
            if (thinkTime < 0)
            {
                SetState(state, NPCState.Idle);
            }

            base.Walk();
        }
        

        void OnCollisionEnter(Collision collision)
        {
            // Ends the current walk on the next Walk call by way of thinkTime.
            hitSomething = true;
            thinkTime = -1;
        }

        protected override void ChangeIdleState()
        {
            // Idle turns straight back into Walk unless hasResponse is set.
            if (!hasResponse)
            {
                SetState(state, NPCState.Walk);
            }

            base.ChangeIdleState();
        }

        public override void Init(GameObject[] nodes, Line.Mode mode, bool isEnemy, bool haveGun, bool haveHostage, bool chain,int group)
        {
            base.Init(nodes, mode, isEnemy, haveGun, haveHostage, chain,group);        
        }
    }
}
