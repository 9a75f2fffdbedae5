/*
 * Keeps the spawned NPCs in a singleton (the first instance wins) and forwards player damage and
 * enemy kills to GameManager. It records why a round was lost. Killing a hostage, or letting a
 * target NPC leave, sets cause and brings up GameManager.ShowFree. ResetNpcs later resets every
 * listed NPC except dead enemies for those two causes, then clears cause. InitNpc passes the
 * spawner settings on and picks EnemyClips or Clips for the animations, depending on haveGun.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Common;
using UnityEngine;

namespace Assets.Scripts.FPS
{
    public class NpcContainer : MonoBehaviour
    {
        public enum CauseOfLose
        {
            TimeOut,
            Death,
            RunOut,
            KillHostage,
            None,
        }

        /// <summary>
        /// NPCSpawner adds to this list. Nothing in this class removes entries, so ResetNpcs and
        /// Chain go over every NPC that has been added.
        /// </summary>
        public List<BaseNPC> npcs = new List<BaseNPC>();

        private static NpcContainer _instance;
      
        /// <summary>
        /// Set by NPCSpawner for Hostage spawns; the latest one replaces any earlier one.
        /// </summary>
        public BaseNPC hostage = null;

        public string[] EnemyClips;
        public string[] Clips;

        public CauseOfLose cause = CauseOfLose.None;

        // 为成员变量和属性设置访问器
        public static NpcContainer Instance
        {
            get { return _instance; }
        }
        /// <summary>
        /// Later instances stay alive but can't be reached through Instance.
        /// </summary>
        void Awake()
        {
            // 记录活动的实例
            if (_instance == null)
            {
                _instance = this;
            }
        }

        internal void HurtPlayer(int attackDamage)
        {
            GameManager.instance.HurtPlayer(attackDamage);
        }

        internal void KillEnemy(int score,bool isTarget)
        {
            GameManager.instance.KillEnemy(score, isTarget);
        }

        internal void KillHostage(BaseNPC baseNPC)
        {
            cause = CauseOfLose.KillHostage;
            StartCoroutine(ShowFree(baseNPC));
        }

        IEnumerator ShowFree(BaseNPC baseNPC)
        {
            // The game is paused first, and the free screen appears after 0.6 seconds of scaled
            // time.
            GameManager.instance.IsGamePause = true;
            yield return new WaitForSeconds(0.6f);
            GameManager.instance.ShowFree();
        }

        internal void RemoveNpc(BaseNPC baseNPC)
        {
            // Only a target leaving counts as a loss; any other NPC passed in changes nothing.
            if (baseNPC.isTarget)
            {
                cause = CauseOfLose.RunOut;
                GameManager.instance.ShowFree();
            }
        }

        public void ResetNpcs()
        {
            // RunOut and KillHostage reset NPCs the same way. For TimeOut, Death or None no NPC is
            // reset, but the bullet is still destroyed and cause is cleared.
            switch (cause)
            {
                case CauseOfLose.RunOut:
                    foreach (BaseNPC npc in npcs)
                    {
                        // Dead enemies stay dead through the reset; every other NPC is reset,
                        // including dead non-enemies.
                        if (npc.isEnemy && npc.state == BaseNPC.NPCState.Dead)
                        {
                            continue;
                        }
                        npc.ResetNpc();
                    }
                    break;
                case CauseOfLose.KillHostage:
                    foreach (BaseNPC npc in npcs)
                    {
                        if (npc.isEnemy && npc.state == BaseNPC.NPCState.Dead)
                        {
                            continue;
                        }
                        npc.ResetNpc();
                    }
                    break;
                default:
                    break;
            }
            // Only the first object found with the Bullet tag is destroyed on each call.
            Destroy( GameObject.FindGameObjectWithTag("Bullet"));
            cause = CauseOfLose.None;
        }

        internal bool CheckHeroDead()
        {
            if(GameManager.instance.HeroHP <= 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Calls Chain on every listed NPC whose groupIndex equals the given group.
        /// </summary>
        internal void Chain(int groupIndex)
        {
            foreach (BaseNPC npc in npcs)
            {
                if(npc.groupIndex == groupIndex)
                {
                    npc.Chain();
                }
            }
        }

        public void InitNpc(BaseNPC npc,GameObject[] nodes, Line.Mode mode, bool isEnemy, bool haveGun, bool haveHostage,bool isTarget,bool chain,int group,AudioClip[] shootSounds)
        {
            npc.Init(nodes, mode, isEnemy, haveGun, haveHostage,chain,group);
            // NPCs with a gun get EnemyClips and the spawner's shoot sounds; NPCs without one get
            // Clips.
            if (haveGun)
            {
                npc.SetAnimationHash(EnemyClips);
                npc.ShootSounds = shootSounds;
            }
            else
            {
                npc.SetAnimationHash(Clips);
            }
            // isTarget is written only when the argument is true, so a false argument leaves the
            // NPC's current value unchanged.
            if (isTarget)
            {
                npc.isTarget = isTarget;
            }
        }
    }
}
