/*
 * Spawns an NPC from a random prefab at the first node and attaches the BaseNPC subclass that
 * matches type. It registers the NPC with NpcContainer and initialises it with this spawner's
 * settings. Enemies get map type 2 and a SphereCollider sized by alertArea, plus an arrow above
 * them if they are targets; others get map type 4. Nothing spawns at start if Global.gunshooted is
 * set. When SpawnOnce is off, Update spawns a replacement splineIntervel seconds after the tracked
 * NPC is gone.
 */
using UnityEngine;

namespace Assets.Scripts.FPS
{
    public class NPCSpawner : MonoBehaviour
    {
        public BaseNPC.NPCType type;

        public GameObject[] Npcs;

        public GameObject[] nodes;

        public float SpawnRadius = 5f;

        public bool isEnemy = false;

        public bool isTarget = false;

        /// <summary>
        /// Seconds to wait before respawning, used only when SpawnOnce is false.
        /// </summary>
        public float splineIntervel = 2f;

        public float alertArea = 2f;

        public bool haveGun = false;

        public bool haveHostage = false;

        public Line.Mode mode;

        public bool SpawnOnce = true;

        public AudioClip[] shootSound;

        public int group = 0;

        public bool chain = false;

        public bool delivery = false;

        public GameObject deliveryTarget;

        public bool isFrom = false;

        /// <summary>
        /// Time gathered since the tracked NPC was found missing; it goes back to 0 on each
        /// respawn.
        /// </summary>
        float Intervel = 0f;

        /// <summary>
        /// The last NPC this spawner set up. Unity reports a destroyed object as null, and that
        /// triggers a respawn in Update.
        /// </summary>
        BaseNPC npc;

        void Start()
        {
            if (Global.gunshooted)
            {
                return;
            }
            Spawner();
        }

        void Spawner()
        {
            // The random offset within SpawnRadius only affects the instantiation point, because
            // the next line puts the instance exactly on nodes[0].
            GameObject npcInScene = GameObject.Instantiate(Npcs[Random.Range(0, Npcs.Length)], nodes[0].transform.position + new Vector3(Random.Range(-1f, 1f) * SpawnRadius, 0f, Random.Range(-1f, 1f) * SpawnRadius), nodes[0].transform.rotation);
            npcInScene.transform.position = nodes[0].transform.position;
            BaseNPC tmp = null;
            // For a type with no case here, tmp stays null: the instance stays in the scene, but
            // nothing is registered or initialised and npc keeps its old value.
            switch (type)
            {
                case BaseNPC.NPCType.Idle:
                    tmp = npcInScene.AddComponent<IdleNPC>();
                    break;
                case BaseNPC.NPCType.Chat:
                    tmp = npcInScene.AddComponent<ChatNPC>();
                    break;
                case BaseNPC.NPCType.Move:
                    tmp = npcInScene.AddComponent<MoveNPC>();
                    break;
                case BaseNPC.NPCType.MoveAround:
                    tmp = npcInScene.AddComponent<MoveAroundNpc>();
                    break;
                case BaseNPC.NPCType.Hostage:
                    tmp = npcInScene.AddComponent<Hostage>();
                    // The container holds one hostage reference, so each later Hostage spawn
                    // replaces it.
                    NpcContainer.Instance.hostage = tmp;
                    break;
                default:
                    break;
            }

            if (tmp != null)
            {
                npc = tmp;
                NpcContainer.Instance.npcs.Add(tmp);
                // The spawn position and rotation are stored on the NPC before InitNpc runs.
                tmp.SpawnPos = npcInScene.transform.position;
                tmp.SpawnRotate = npcInScene.transform.rotation;
                NpcContainer.Instance.InitNpc(tmp, nodes, mode, isEnemy, haveGun, haveHostage,isTarget,chain,group,shootSound);


                if (isEnemy)
                {
                    // The prefab must carry NJGMapItem and SphereCollider for enemies; non-enemies
                    // need only NJGMapItem.
                    npcInScene.GetComponent<NJGMapItem>().type = 2;
                    npcInScene.GetComponent<SphereCollider>().radius = alertArea;
                    if (isTarget)
                    {
                        // The arrow is placed 3 units above the NPC and parented to it, so it
                        // follows the NPC.
                        GameObject tmpArrow = Instantiate(Resources.Load("Arrow"), npcInScene.transform.position + new Vector3(0,3,0), Quaternion.identity) as GameObject;
                        tmpArrow.transform.parent = npcInScene.transform;
                    }
                }
                else
                {
                    npcInScene.GetComponent<NJGMapItem>().type = 4;
                }
            }
        }
           
        void Update()
        {
            // With SpawnOnce set, the only spawn is the one from Start.
            if (SpawnOnce)
            {
                return;
            }

            if (npc == null)
            {
                Intervel += Time.deltaTime;
                // Example: with splineIntervel 2, the respawn happens on the first frame at which
                // 2 or more seconds have built up since the NPC went missing.
                if (Intervel >= splineIntervel)
                {
                    Intervel = 0f;
                    Spawner();
                }
            }
        }
    }
}
