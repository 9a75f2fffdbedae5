/*
 * Drives a BaseNPC of type Move that, while walking, takes its position from its Line and faces
 * the node the Line is heading to. Like MoveAroundNpc, it skips the update while the time scale is
 * below 0.2 or while camera is enabled. It changes from Idle to Walk unless hasResponse is set.
 */
using UnityEngine;

namespace Assets.Scripts.FPS
{
    public class MoveNPC : BaseNPC
    {
        protected override void Start()
        {
            type = NPCType.Move;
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

        protected override void ChangeIdleState()
        {
            if (!hasResponse)
            {
                SetState(state, NPCState.Walk);
            }
            base.ChangeIdleState();
        }

        protected override void ChangeObserveState()
        {
            base.ChangeObserveState();
        }

        protected override void Walk()
        {
            if (line != null)
            {
                // MoveToNextNode advances the Line's CurPos by at most maxDistanceDelta (0.03 by
                // default) per call, whatever Time.deltaTime is, and the transform is placed on
                // that point.
                transform.position = line.MoveToNextNode();
                // NextNode may have just changed inside MoveToNextNode, so the NPC turns toward
                // the newly chosen node.
                transform.rotation = Quaternion.LookRotation(line.NodeList[line.NextNode] - transform.position);
            }
            
            base.Walk();
        }

        public override void Init(GameObject[] nodes, Line.Mode mode, bool isEnemy, bool haveGun, bool haveHostage, bool chain,int group)
        {          
            base.Init(nodes, mode, isEnemy, haveGun, haveHostage, chain,group);
        }

    }
}
