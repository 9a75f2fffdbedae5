using UnityEngine;

namespace Assets.Scripts.FPS
{
    /// <summary>
    /// What every NPC shares: its Line, its state machine (run each fixed step by the subclass),
    /// noticing shots, responding to them, dying and being put back after a revive.
    /// </summary>
    public class BaseNPC : MonoBehaviour
    {
        public enum NPCType
        {
            Idle,
            Chat,
            Move,
            MoveAround,
            Hostage,
        }

        public enum NPCState
        {
            Idle,
            Walk,
            Observe,
            Attack,
            Run,
            Dead,
        }

        public NPCType type;

        public NPCState state = NPCState.Idle;

        public Line line;

        public Vector3 SpawnPos;

        public Quaternion SpawnRotate;

        public AudioClip[] ShootSounds;

        public bool isTarget;

        public bool isEnemy;

        public int groupIndex;

        protected Vector3 targetPosition;

        /// <summary>
        /// Counts fixed steps: Idle and Observe last until it drops below zero.
        /// </summary>
        protected float thinkTime;

        protected bool hitSomething;

        protected bool hasResponse;

        /// <summary>
        /// The action camera; NPCs wait while it is on.
        /// </summary>
        protected Camera camera;

        protected bool haveGun;

        protected bool haveHostage;

        protected bool chain;

        Line.Mode mode;

        string[] clips;

        float shootTime;

        int score = 10;

        int damage = 10;

        float shootInterval = 2f;

        // Distance along the line per fixed step while running; walking uses the line's 0.03.
        float runSpeed = 0.1f;

        float rotateSpeed = 5f;

        // Seconds a dead enemy's body stays before it is destroyed.
        float bodyTime = 5f;

        protected virtual void Start()
        {
            camera = GameManager.instance.ActionCamera.GetComponent<Camera>();
            thinkTime = Random.Range(30, 90);
            // Plays the clip of the state it starts in.
            SetState(state, state);
        }

        protected virtual void UpdateNpc()
        {
            switch (state)
            {
                case NPCState.Idle:
                    thinkTime--;
                    if (thinkTime < 0)
                    {
                        ChangeIdleState();
                    }
                    break;
                case NPCState.Walk:
                    Walk();
                    break;
                case NPCState.Observe:
                    ChangeObserveState();
                    break;
                case NPCState.Attack:
                    Attack();
                    break;
                case NPCState.Run:
                    Run();
                    break;
                default:
                    break;
            }

            // The end of the line is the way out of the level.
            if (line.finish)
            {
                NpcContainer.Instance.RemoveNpc(this);
                gameObject.SetActive(false);
            }
        }

        protected virtual void Walk()
        {
        }

        /// <summary>
        /// Sets how long the next state lasts and, for a walk, which node to head for. After a
        /// collision it heads for a different node than the one it was walking to.
        /// </summary>
        protected virtual void ChangeIdleState()
        {
            thinkTime = Random.Range(30, 90);
            if (state == NPCState.Walk)
            {
                int next = Random.Range(0, line.NodeList.Count);
                if (hitSomething && line.NodeList[next] == targetPosition)
                {
                    next = (next + 1) % line.NodeList.Count;
                }
                hitSomething = false;
                targetPosition = line.NodeList[next];
            }
        }

        /// <summary>
        /// Looks toward the player, then responds: an enemy holding a hostage kills it first, an
        /// armed enemy attacks, anyone else runs.
        /// </summary>
        protected virtual void ChangeObserveState()
        {
            targetPosition = GameManager.instance.player.transform.position;
            RotateSmooth();
            thinkTime--;
            if (thinkTime >= 0)
            {
                return;
            }

            if (isEnemy && haveHostage)
            {
                NpcContainer.Instance.hostage.Hit(false);
            }
            if (isEnemy && haveGun)
            {
                shootTime = 0;
                SetState(state, NPCState.Attack);
            }
            else
            {
                Vector3 position = transform.position;
                line.CurPos = position;
                line.GetClosestEndNode(position);
                // The line finishes at the end it runs to: Once ends at the last node, PingPang
                // back at node 0.
                bool toLast = Vector3.Distance(position, line.NodeList[0]) > Vector3.Distance(position, line.NodeList[line.NodeList.Count - 1]);
                line.mode = toLast ? Line.Mode.Once : Line.Mode.PingPang;
                line.maxDistanceDelta = runSpeed;
                SetState(state, NPCState.Run);
            }
        }

        void Attack()
        {
            targetPosition = GameManager.instance.player.transform.position;
            RotateSmooth();
            shootTime += Time.deltaTime;
            if (shootTime < shootInterval)
            {
                return;
            }
            shootTime = 0;
            if (!NpcContainer.Instance.CheckHeroDead())
            {
                NGUITools.PlaySound(ShootSounds[Random.Range(0, ShootSounds.Length)]);
                NpcContainer.Instance.HurtPlayer(damage);
            }
        }

        void Run()
        {
            transform.position = line.MoveToNextNode();
            targetPosition = line.NodeList[line.NextNode];
            RotateSmooth();
        }

        public virtual void Init(GameObject[] nodes, Line.Mode mode, bool isEnemy, bool haveGun, bool haveHostage, bool chain, int group)
        {
            line = new Line(nodes);
            line.mode = mode;
            line.CurPos = transform.position;
            this.mode = mode;
            this.isEnemy = isEnemy;
            this.haveGun = haveGun;
            this.haveHostage = haveHostage;
            this.chain = chain;
            groupIndex = group;
        }

        /// <summary>
        /// Turns on the spot toward targetPosition, a little each step.
        /// </summary>
        protected void RotateSmooth()
        {
            Vector3 direction = targetPosition - transform.position;
            direction.y = 0;
            if (direction == Vector3.zero)
            {
                return;
            }
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), rotateSpeed * Time.deltaTime);
        }

        /// <summary>
        /// Plays the new state's clip on the NPC's Animation, if it has one.
        /// </summary>
        protected void SetState(NPCState from, NPCState to)
        {
            state = to;
            Animation animation = GetComponent<Animation>();
            if (animation != null)
            {
                animation.CrossFade(clips[(int)to]);
            }
        }

        /// <summary>
        /// One clip name per NPCState, in its order.
        /// </summary>
        public void SetAnimationHash(string[] clips)
        {
            this.clips = clips;
        }

        /// <summary>
        /// A "Bullet" entering the alert sphere makes a living NPC respond, and its group with it
        /// when chained.
        /// </summary>
        protected void OnTriggerEnter(Collider other)
        {
            if (!other.CompareTag("Bullet") || state == NPCState.Dead || hasResponse)
            {
                return;
            }
            Chain();
            if (chain)
            {
                NpcContainer.Instance.Chain(groupIndex);
            }
        }

        /// <summary>
        /// Starts the response with a short look.
        /// </summary>
        public virtual void Chain()
        {
            if (state == NPCState.Dead || hasResponse)
            {
                return;
            }
            hasResponse = true;
            thinkTime = 15;
            SetState(state, NPCState.Observe);
        }

        /// <summary>
        /// Shot by the player's gun. Only the first hit counts.
        /// </summary>
        public void Hit(bool headShot)
        {
            if (state == NPCState.Dead)
            {
                return;
            }
            SetState(state, NPCState.Dead);
            line.Stop();
            foreach (Collider collider in GetComponentsInChildren<Collider>())
            {
                collider.enabled = false;
            }

            if (type == NPCType.Hostage)
            {
                NpcContainer.Instance.KillHostage(this);
            }
            else if (isEnemy)
            {
                int points = score;
                if (headShot)
                {
                    points += Global.HeadshotScore;
                    GameManager.instance.headShotNum++;
                }
                NpcContainer.Instance.KillEnemy(points, isTarget);
                Destroy(gameObject, bodyTime);
            }
        }

        /// <summary>
        /// Puts the NPC back as it was spawned, alive and calm, with its line restarted.
        /// </summary>
        public void ResetNpc()
        {
            transform.position = SpawnPos;
            transform.rotation = SpawnRotate;
            gameObject.SetActive(true);
            foreach (Collider collider in GetComponentsInChildren<Collider>())
            {
                collider.enabled = true;
            }
            hasResponse = false;
            hitSomething = false;
            thinkTime = Random.Range(30, 90);
            SetState(state, NPCState.Idle);
            line.ResetPos();
            line.mode = mode;
            line.CurPos = SpawnPos;
            line.Resume();
        }
    }
}
