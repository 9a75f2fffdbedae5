/*
 * Tests that load a mission level, fill it with NPC spawners, crates and walls, then drive it
 * frame by frame while shooting or dropping bullet triggers, and assert on the container's NPC
 * list, NPC states and positions, the game manager's score and the recorded lose cause. Each test
 * calls Level first, and the other helpers read the scene it creates through MissionScene and
 * NpcContainer.Instance. Positions pass through V, so tests write the ground coordinates first and
 * the height last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.FPS;
using UnityEngine;
using Xunit;
using Cause = Assets.Scripts.FPS.NpcContainer.CauseOfLose;
using S = Assets.Scripts.FPS.BaseNPC.NPCState;
using T = Assets.Scripts.FPS.BaseNPC.NPCType;

public class NpcTests : GameTest
{
    /// <summary>
    /// Read again on each access, so it shows NPCs spawned or removed after the level loaded.
    /// </summary>
    static List<BaseNPC> Npcs { get { return NpcContainer.Instance.npcs; } }
    static GameObject Revive { get { return MissionScene.Revive.gameObject; } }

    /// <summary>
    /// Ground x and z come first and height last, so V(0, 10, 1) is x 0, height 1, z 10.
    /// </summary>
    static Vector3 V(float x, float z, float y = 0) { return new Vector3(x, y, z); }

    static void Level(Action<GameObject> fill, int level = 1)
    {
        // Tests put every spawner, crate and wall under the GameObject that Load passes to fill.
        MissionScene.Load(GameManager.GameMode.Level, level, fill);
    }

    static GameObject Obj(string name, GameObject parent, Vector3 at)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        // The position is local, so it is measured from the parent's origin.
        go.transform.localPosition = at;
        return go;
    }

    // f: e enemy, g gun, h hostage, t target, c chain, r repeat.
    static NPCSpawner Add(GameObject root, T type, string f, params Vector3[] nodes)
    {
        // Flags are read from single letters in f, and any other characters are ignored. Without
        // 'r' the spawner spawns once.
        NPCSpawner s = Obj("Spawner", root, Vector3.zero).AddComponent<NPCSpawner>();
        s.type = type;
        // The NPC is built with a radius-2 trigger sphere as its alert area and a body box
        // spanning heights 0.1 to 1.7. Its head sphere, tagged Head, sits at 1.95, so tests hit
        // the body at 0.9 and the head at 1.95.
        s.Npcs = new[] { EngineHost.RegisterPrefab(null, () =>
        {
            GameObject npc = new GameObject("Npc");
            npc.AddComponent<NJGMapItem>();
            SphereCollider alert = npc.AddComponent<SphereCollider>();
            alert.isTrigger = true;
            alert.radius = 2;
            BoxCollider body = npc.AddComponent<BoxCollider>();
            body.center = V(0, 0, 0.9f);
            body.size = new Vector3(1, 1.6f, 1);
            npc.AddComponent<Rigidbody>().isKinematic = true;
            npc.AddComponent<Animation>();
            GameObject head = Obj("Head", npc, V(0, 0, 1.95f));
            head.tag = "Head";
            head.AddComponent<SphereCollider>().radius = 0.25f;
            return npc;
        }) };
        // Nodes become children of the level root, not of the spawner, so they keep the given
        // level positions.
        s.nodes = nodes.Select(n => Obj("Node", root, n)).ToArray();
        s.isEnemy = f.Contains('e');
        s.haveGun = f.Contains('g');
        s.haveHostage = f.Contains('h');
        s.isTarget = f.Contains('t');
        s.chain = f.Contains('c');
        s.SpawnOnce = !f.Contains('r');
        s.shootSound = new[] { new AudioClip() };
        return s;
    }

    static void Box(GameObject root, Vector3 at)
    {
        // A crate placed 1.5 from an NPC lies inside the radius-2 alert sphere but off its body.
        // Shooting it at height 0.5 lands a shot near the NPC without hitting it.
        Obj("Crate", root, at).AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
    }

    static void Shoot(Vector3 at)
    {
        Transform fps = MissionScene.Fps.transform;
        // Turning the Fps transform toward the point aims the controller's shot there.
        fps.rotation = Quaternion.LookRotation(at - fps.position);
        MissionScene.Player.GetComponent<SWAT_PlayerControler>().Shoot();
    }

    static void Bullet(Vector3 at)
    {
        // Places a stationary trigger tagged Bullet; tests set it 1 unit from an NPC, inside its
        // alert sphere.
        GameObject b = new GameObject("Bullet");
        b.tag = "Bullet";
        b.transform.position = at;
        b.AddComponent<SphereCollider>().isTrigger = true;
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            EngineHost.Frame();
        }
    }

    static void Until(Func<bool> done, int max = 900)
    {
        // done is checked before each frame, so a condition that already holds costs no frame. The
        // final assert fails the test if max frames pass without it.
        for (int i = 0; i < max && !done(); i++)
        {
            EngineHost.Frame();
        }
        Assert.True(done());
    }

    [Fact]
    public void Spawning_AddsEachTypeWithItsMapIconAlertAreaAndArrow()
    {
        // One spawner per NPCType value is placed at x = 2 × its index, then an extra enemy target
        // of type Idle with alertArea 3. The expected map icon type is 4 for the plain NPCs and 2
        // for the enemy target. Only that NPC gets a second child, placed at height 3 above its
        // first node.
        Level(r =>
        {
            foreach (T t in Enum.GetValues(typeof(T)))
            {
                Add(r, t, "", V(2 * (int)t, 10), V(2 * (int)t, 20));
            }
            Add(r, T.Idle, "et", V(-4, 10), V(-4, 20)).alertArea = 3;
        });
        Run(1);
        Assert.Equal(new[] { typeof(IdleNPC), typeof(ChatNPC), typeof(MoveNPC), typeof(MoveAroundNpc), typeof(Hostage), typeof(IdleNPC) }, Npcs.Select(n => n.GetType()));
        Assert.Equal(new[] { T.Idle, T.Chat, T.Move, T.MoveAround, T.Hostage, T.Idle }, Npcs.Select(n => n.type));
        Assert.Same(Npcs[4], NpcContainer.Instance.hostage);
        Assert.Equal(new[] { 4, 4, 4, 4, 4, 2 }, Npcs.Select(n => n.GetComponent<NJGMapItem>().type));
        Assert.Equal(3, Npcs[5].GetComponent<SphereCollider>().radius);
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 2 }, Npcs.Select(n => n.transform.childCount));
        Assert.Equal(V(-4, 10, 3), Npcs[5].transform.GetChild(1).position);
    }

    [Fact]
    public void RepeatMode_SpawnsAgainOnceTheBodyIsGone_NothingSpawnsAfterAShot()
    {
        Level(r => Add(r, T.Idle, "er", V(0, 10), V(0, 20)));
        Shoot(V(0, 10, 1));
        Assert.Equal(S.Dead, Npcs[0].state);
        // The copy's SpawnOnce is set to true. After 30 × 7 + 5 frames the list holds two entries,
        // and the first one, the removed body, compares equal to null.
        UnityEngine.Object.Instantiate(UnityEngine.Object.FindObjectOfType<NPCSpawner>()).SpawnOnce = true;
        Run(30 * 7 + 5);
        Assert.True(Npcs[0] == null);
        Assert.Equal(2, Npcs.Count);
    }

    [Theory]
    [InlineData(Line.Mode.Once, true, 12)]
    [InlineData(Line.Mode.PingPang, true, 10)]
    [InlineData(Line.Mode.Loop, false, 0)]
    public void MoveNpc_WalksItsLineFacingItsNextNode(Line.Mode mode, bool leaves, float end)
    {
        // The nodes sit at z 10 and 12. Once should leave at 12, PingPang should leave back at 10,
        // and Loop should stay active through all 400 frames. far records the furthest point
        // reached.
        Level(r => Add(r, T.Move, "", V(0, 10), V(0, 12)).mode = mode);
        BaseNPC npc = Npcs[0];
        float far = 0;
        for (int i = 0; i < 400 && npc.gameObject.activeSelf; i++)
        {
            EngineHost.Frame();
            // The direction to the next node is worked out again each frame. It is only checked
            // while walking on a line that is not stopped, and a dot product above 0.99 means
            // facing within about 8 degrees.
            Vector3 to = npc.line.NodeList[npc.line.NextNode] - npc.transform.position;
            if (npc.state == S.Walk && !npc.line.stop)
            {
                Assert.True(Vector3.Dot(npc.transform.forward, to.normalized) > 0.99f);
            }
            far = Math.Max(far, npc.transform.position.z);
        }
        Assert.Equal(12, far, 1);
        Assert.Equal(leaves, !npc.gameObject.activeSelf);
        Assert.True(!leaves || Math.Abs(npc.transform.position.z - end) < 0.05f);
    }

    [Theory]
    [InlineData(false, 12.9f, 13)]
    [InlineData(true, 11, 11.2f)]
    public void MoveAroundNpc_WalksNodeToNode_ACollisionCutsTheWalkShort(bool blocked, float low, float high)
    {
        Level(r =>
        {
            // The nodes sit at z 10 and 13. A free walk should peak between 12.9 and 13. A wall at
            // z 12 should stop it between 11 and 11.2.
            Add(r, T.MoveAround, "", V(0, 10), V(0, 13));
            if (blocked)
            {
                Obj("Wall", r, V(0, 12, 1)).AddComponent<BoxCollider>();
            }
        });
        float far = 0;
        for (int i = 0; i < 900; i++)
        {
            EngineHost.Frame();
            far = Math.Max(far, Npcs[0].transform.position.z);
        }
        Assert.InRange(far, low, high);
    }

    [Fact]
    public void ShotNearArmedEnemy_ItShootsBackUntilThePlayerDies_RevivePanelForDeath()
    {
        Level(r =>
        {
            Add(r, T.Idle, "eg", V(0, 10), V(0, 20));
            // Shooting this crate alerts the armed enemy. The revive panel then appears once the
            // player's HP reaches 0, with the enemy still attacking and facing the player.
            Box(r, V(1.5f, 10, 0.5f));
        });
        Shoot(V(1.5f, 10, 0.5f));
        Until(() => Revive.activeSelf);
        Transform npc = Npcs[0].transform;
        Assert.Equal(S.Attack, Npcs[0].state);
        Assert.True(Vector3.Dot(npc.forward, (MissionScene.Player.transform.position - npc.position).normalized) > 0.99f);
        Assert.Equal(0, MissionScene.Gm.HeroHP);
        Assert.Equal(Cause.Death, NpcContainer.Instance.cause);
        Assert.True(MissionScene.Revive._dead.activeSelf);
    }

    [Fact]
    public void ShotNearUnarmedTarget_ItRunsToTheNearerEndAndLeaves_ItsGroupResponds_RevivePanelForRunOut()
    {
        Level(r =>
        {
            // The target loops between z 10 and 16. The Idle NPC at x -9 is far outside the alert
            // sphere and shares group 1, so only the chain can make it react within 2 frames.
            NPCSpawner s = Add(r, T.Move, "etc", V(0, 10), V(0, 16));
            s.mode = Line.Mode.Loop;
            s.group = 1;
            Add(r, T.Idle, "", V(-9, 10), V(-9, 0)).group = 1;
            Box(r, V(1.3f, 14, 0.5f));
        });
        BaseNPC target = Npcs[0];
        // Past 13.6 the end at 16 is nearer (2.4 away against 3.6 back to 10), so the target
        // should run there and leave.
        Until(() => target.transform.position.z > 13.6f);
        Shoot(V(1.3f, 14, 0.5f));
        Run(2);
        Assert.Equal(S.Observe, Npcs[1].state);
        Until(() => Revive.activeSelf, 45);
        Assert.False(target.gameObject.activeSelf);
        Assert.Equal(16, target.transform.position.z, 1);
        Assert.Equal(Cause.RunOut, NpcContainer.Instance.cause);
        Assert.True(MissionScene.Revive._timeout.activeSelf);
    }

    static void HostageLevel(GameObject r)
    {
        // A hostage stands at x -1 next to an armed enemy holding a hostage at x 0, and an unarmed
        // enemy stands at x -4. The crate sits 1.5 from the armed enemy.
        Add(r, T.Hostage, "", V(-1, 10), V(-1, 20));
        Add(r, T.Idle, "egh", V(0, 10), V(0, 20));
        Add(r, T.Idle, "e", V(-4, 10), V(-4, 20));
        Box(r, V(1.5f, 10, 0.5f));
    }

    [Fact]
    public void AlertedEnemyHoldingAHostage_KillsIt_RevivePanelAfterSixTenths()
    {
        Level(HostageLevel);
        Shoot(V(1.5f, 10, 0.5f));
        // The hostage should play Dead within 20 frames. The panel must still be hidden 16 frames
        // later and shown 4 frames after that.
        Until(() => Npcs[0].state == S.Dead, 20);
        Assert.True(Npcs[0].GetComponent<Animation>().IsPlaying("Dead"));
        Assert.Equal(Cause.KillHostage, NpcContainer.Instance.cause);
        Run(16);
        Assert.False(Revive.activeSelf);
        Run(4);
        Assert.True(Revive.activeSelf);
    }

    [Fact]
    public void KillingEnemies_Scores_CountsHeadShots_KillingTheTargetPassesTheLevel()
    {
        Level(r =>
        {
            Add(r, T.Idle, "et", V(0, 10), V(0, 20));
            Add(r, T.Idle, "e", V(-3, 10), V(-3, 20));
        }, 2);
        // This lands a head shot on the plain enemy and a body shot on the target. The score is 2
        // × 10 plus the headshot bonus, and only one kill is counted in KillEnemyNum.
        Shoot(V(-3, 10, 1.95f));
        Shoot(V(0, 10, 0.9f));
        Assert.Equal(2 * 10 + Global.HeadshotScore, MissionScene.Gm._CurScore);
        Assert.Equal(1, MissionScene.Gm.headShotNum);
        Assert.Equal(1, MissionScene.Gm.KillEnemyNum);
        Until(() => MissionScene.Gm.nextLevel, 60);
    }

    [Fact]
    public void ReviveAfterKillHostage_PutsTheLivingAndTheHostageBack_DeadEnemiesStayDead()
    {
        Level(HostageLevel);
        // The unarmed enemy is killed first, then the crate shot makes the armed enemy kill the
        // hostage.
        Shoot(V(-4, 10, 1));
        Shoot(V(1.5f, 10, 0.5f));
        Until(() => Revive.activeSelf);
        // Clicking the free-view button and reporting a watched reward ad triggers the revive. The
        // hostage and its captor come back to Idle with the hostage's body collider on and the
        // captor at its spawn rotation, while the killed enemy stays Dead.
        UIEventListener.Get(MissionScene.Revive._btn_FreeView).onClick(null);
        RiseSdkListener.RewardAdWatched(0);
        Assert.Equal(new[] { S.Idle, S.Idle, S.Dead }, Npcs.Select(n => n.state));
        Assert.True(Npcs[0].GetComponent<BoxCollider>().enabled);
        Assert.Equal(Npcs[1].SpawnRotate, Npcs[1].transform.rotation);
        Assert.False(Npcs[2].GetComponent<BoxCollider>().enabled);
    }

    [Theory]
    [InlineData(T.Idle, "eg", S.Attack)]
    [InlineData(T.Idle, "e", S.Run)]
    [InlineData(T.Chat, "", S.Run)]
    [InlineData(T.Hostage, "", S.Idle)]
    public void Response_DependsOnTheKindOfNpc(T type, string f, S response)
    {
        // The bullet lands 1 unit off, inside the alert sphere, and the state is read after 20
        // frames.
        Level(r => Add(r, type, f, V(0, 10), V(0, 20)));
        Bullet(V(1, 10));
        Run(20);
        Assert.Equal(response, Npcs[0].state);
    }

    [Theory]
    [InlineData(true, 1, S.Observe)]
    [InlineData(true, 2, S.Idle)]
    [InlineData(false, 1, S.Idle)]
    public void Chain_MakesOnlyTheChainedGroupRespond(bool chain, int group, S other)
    {
        Level(r =>
        {
            // Npcs[0] always reacts to the bullet. The NPC at x -9 should observe only when the
            // first one chains and shares its group.
            Add(r, T.Idle, chain ? "c" : "", V(0, 10), V(0, 20)).group = 1;
            Add(r, T.Idle, "", V(-9, 10), V(-9, 20)).group = group;
        });
        Bullet(V(1, 10));
        Run(2);
        Assert.Equal(S.Observe, Npcs[0].state);
        Assert.Equal(other, Npcs[1].state);
    }

    [Theory]
    [InlineData(Cause.RunOut, true)]
    [InlineData(Cause.KillHostage, true)]
    [InlineData(Cause.Death, false)]
    [InlineData(Cause.TimeOut, false)]
    public void ResetNpcs_PutsNpcsBackOnlyAfterRunOutOrKillHostage(Cause cause, bool reset)
    {
        Level(r => Add(r, T.Move, "", V(0, 10), V(0, 20)).mode = Line.Mode.Loop);
        Transform npc = Npcs[0].transform;
        // Waiting until past z 11 makes the walker's position differ from its start.
        Until(() => npc.position.z > 11);
        float z = npc.position.z;
        NpcContainer.Instance.cause = cause;
        // Reset NPCs go back to Idle at z 10, and the others keep walking from z. The first frame
        // of movement adds 0.03 to z. The cause goes back to None in every case.
        NpcContainer.Instance.ResetNpcs();
        Assert.Equal(reset ? S.Idle : S.Walk, Npcs[0].state);
        Until(() => npc.position.z != (reset ? 10 : z));
        Assert.Equal(reset ? 10.03f : z + 0.03f, npc.position.z, 3);
        Assert.Equal(Cause.None, NpcContainer.Instance.cause);
    }
}
