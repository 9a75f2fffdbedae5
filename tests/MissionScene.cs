using System;
using Assets.Scripts.FPS;
using Assets.SWAT.GamePlay.CharacterRobot;
using UnityEngine;
using Mission = Assets.Scripts.FPS.SWAT_LevelData.LevelMission;

public static class MissionScene
{
    public static GameObject Player, Fps, Infrared, Car;
    public static GunHanddle Gun;
    public static UIInit Ui;
    public static OverPanelInit Over;
    public static ShowFreeRevive Revive;
    public static RatePlane Rate;
    public static ButtonCtrl Ctrl;
    public static TipInit Tip;
    public static Spline[] Roads;
    public static Transform[] Starts;
    public static GameManager Gm { get { return GameManager.instance; } }

    static Mission? edit;

    public static void Load(GameManager.GameMode mode, int levelIndex, Action<GameObject> fillLevel = null, Mission? mission = null)
    {
        edit = mission;
        Add<AudioSource>("AudioManager", null).gameObject.AddComponent<AudioManager>();
        Data data = Add<Data>("Data", null);
        data.weaponPath = "Data/Weapon";
        data.levelPath = "Data/Level";
        EngineHost.Frame();
        Global.CurLevel = Data.levelMap[levelIndex];
        Global.CurrentMode = mode;
        Global.CurWeapon = Data.weaponList[Global.weaponIndex];
        bool level = mode == GameManager.GameMode.Level;
        EngineHost.RegisterPrefab(level ? "Levels/Level " + levelIndex : mode + "/" + mode, () =>
        {
            GameObject root = Missions("Level", level ? 0 : 1).gameObject;
            if (fillLevel != null)
            {
                fillLevel(root);
            }
            return root;
        });
        EngineHost.RegisterPrefab("Arrow", () => new GameObject("Arrow"));
        Car = EngineHost.RegisterPrefab(null, () =>
        {
            GameObject car = Add<CarAnimator>("Car", null).gameObject;
            car.AddComponent<CarStatus>().score = 20;
            car.AddComponent<NJGMapItem>();
            car.AddComponent<BoxCollider>().size = new Vector3(2, 2, 4);
            return car;
        });
        EngineHost.RegisterPrefab("CommonUIRoot", () =>
        {
            CommonUIDetail d = Add<CommonUIDetail>("CommonUIRoot", null);
            d._tween = d.gameObject.AddComponent<TweenAlpha>();
            d._titleLbl = Add<UILabel>("Title", d.transform);
            d._contentLbl = Add<UILabel>("Content", d.transform);
            d.buttonGroups = new[] { Obj("Buy", d.transform), Obj("Replay", d.transform), Obj("OK", d.transform) };
            return d.gameObject;
        });
        EngineHost.RegisterScene(Global.mainScene, Build);
        Application.LoadLevel(Global.mainScene);
        EngineHost.Frame();
    }

    static SWAT_LevelData Missions(string name, int count)
    {
        SWAT_LevelData data = Add<SWAT_LevelData>(name, null);
        data.Missions = new Mission[count];
        for (int i = 0; i < count; i++)
        {
            data.Missions[i] = new Mission { LimitTime = 40, KillEnemy = i == 12 ? 0 : 1, ShootCar = i == 12 ? 1 : 0, PlayerPos = 2 };
        }
        if (edit.HasValue && count > 0)
        {
            data.Missions[count == 1 ? 0 : Global.CurLevel.index - 1] = edit.Value;
        }
        return data;
    }

    static void Build()
    {
        GameManager gm = Add<GameManager>("GameManager", null);
        Player = Obj("Player", null);
        Player.tag = "MainPlayer";
        Player.AddComponent<CharacterController>();
        Player.AddComponent<AudioSource>();
        SWAT_PlayerControler pc = Player.AddComponent<SWAT_PlayerControler>();
        Gun = Player.AddComponent<GunHanddle>();
        Player.AddComponent<SWAT_UseLadder>().ClimbSpeed = 3;
        Fps = gm.FPSCamera = Add<Camera>("FPSCamera", Player.transform).gameObject;
        Fps.transform.localPosition = new Vector3(0, 1.6f, 0);
        gm.ActionCamera = Add<Camera>("ActionCamera", null).gameObject;
        gm.ActionCamera.GetComponent<Camera>().enabled = false;
        gm.GunView = Add<Camera>("GunView", Fps.transform).gameObject;
        gm.weapons = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            gm.weapons[i] = Obj("Weapon" + i, gm.GunView.transform);
        }
        gm.GunZoom = Hidden("GunZoom", null);
        gm.Crosshair = Obj("Crosshair", null);
        Infrared = Gun.InfraredView = Hidden("Infrared", null);
        Starts = gm.StartPos = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            Starts[i] = Obj("Start" + i, null).transform;
            Starts[i].position = new Vector3(i * 3, 0, 0);
        }
        gm.LevelDatas = Missions("LevelDatas", 20);
        gm.HitHeroParticle = Add<ParticleSystem>("HitHero", null);
        Canvas canvas = gm.EasyTouchControlsCanvas = Add<Canvas>("EasyTouchControlsCanvas", null);
        gm.zoom = Add<ETCButton>("Zoom", canvas.transform);
        gm.zoomDouble = Add<ETCButton>("ZoomDouble", canvas.transform);

        Transform root = Obj("UI Root", null).transform;
        gm.ctrl = Ctrl = root.gameObject.AddComponent<ButtonCtrl>();
        gm.MiniMap = Obj("MiniMap", root);
        gm.PausePanel = Hidden("PausePanel", root);
        Rate = Add<RatePlane>("RatePanel", root);
        Rate.tween = Rate.gameObject.AddComponent<TweenAlpha>();
        gm.RatePanel = Hidden(Rate.gameObject);

        UIInit ui = Ui = gm.GamePlane = Add<UIInit>("GamePlane", root);
        Transform u = ui.transform;
        ui.txt_Time = Add<UILabel>("Time", Obj("Clock", u).transform);
        ui.txt_Score = Add<UILabel>("Score", u);
        ui.EnemyNumLabel = Add<UILabel>("Num", ui.EnemyTransform = Obj("Enemy", u).transform);
        ui.CarNumLabel = Add<UILabel>("Num", ui.CarTransform = Obj("Car", u).transform);
        ui.ScoreNumLabel = Add<UILabel>("Num", ui.ScoreTransform = Obj("ScoreRow", u).transform);
        ui.GoldNumLabel = Add<UILabel>("Gold", u);
        ui.HurtEffect = Obj("Hurt", u);
        ui.zoomSlider = Add<UISlider>("ZoomSlider", u);
        ui.zoomSlider.onChange.Add(new EventDelegate(pc, "Zoom"));
        ui.zoomLbl = Add<UILabel>("ZoomLabel", u);
        ui.touchPad = Add<ETCTouchPad>("TouchPad", canvas.transform);
        Add<UISprite>("LifeBar_Top", Obj("Life", u).transform);

        TipInit tip = Tip = Add<TipInit>("Tip", root);
        Add<UILabel>("Num", tip.EnemyIcon = Obj("Enemy", tip.transform).transform);
        Add<UILabel>("Num", tip.CarIcon = Obj("Car", tip.transform).transform);
        tip.Score = Obj("Score", tip.transform).transform;
        tip._levelNameLbl = Add<UILabel>("Name", tip.transform);
        tip._levelContentLbl = Add<UILabel>("Content", tip.transform);
        tip._levelScoreLbl = Add<UILabel>("ScoreLbl", tip.transform);
        tip._levelDescribe = Add<UILabel>("Describe", tip.transform);

        OverPanelInit over = Over = gm.OverPlane = Add<OverPanelInit>("OverPlane", root);
        over._missionBonus = Add<UILabel>("Mission", over.transform);
        over._headshotBonus = Add<UILabel>("Headshot", over.transform);
        over._totalCoin = Add<UILabel>("Total", over.transform);
        over._coins = Add<UILabel>("Coins", over.transform);
        over._successful = Obj("Successful", over.transform);
        over._success = Obj("Success", over.transform);
        over._fail = Obj("Fail", over.transform);
        over.Home = Obj("Home", over.transform);
        over.Next = Obj("Next", over.transform);
        Hidden(over.gameObject);

        ShowFreeRevive rv = Revive = Add<ShowFreeRevive>("ShowFreeRevive", root);
        Transform r = rv.transform;
        rv._timeout = Obj("Timeout", r);
        rv._dead = Obj("Dead", r);
        rv._btn_FreeView = Obj("FreeView", r);
        rv._btn_Cancle = Obj("Cancel", r);
        rv._btn_GoOn = Obj("GoOn", r);
        rv.SharePanel = Obj("Share", r);
        rv._timeSlider = Add<UISlider>("TimeSlider", r);
        rv._costLbl = Add<UILabel>("Cost", r);
        gm.ShowFreeRivive = Hidden(rv.gameObject);

        NpcContainer npcs = Add<NpcContainer>("NpcContainer", null);
        npcs.EnemyClips = npcs.Clips = new[] { "Idle", "Walk", "Observe", "Attack", "Run", "Dead" };
        CarSpawner cars = Add<CarSpawner>("CarSpawner", null);
        cars.cars = new[] { Car };
        Roads = cars.roads = new Spline[2];
        for (int i = 0; i < 2; i++)
        {
            Roads[i] = Add<Spline>("Road" + i, null);
            Obj("A", Roads[i].transform).transform.position = new Vector3(-50, 0, -60 - 10 * i);
            Obj("B", Roads[i].transform).transform.position = new Vector3(50, 0, -60 - 10 * i);
        }
    }

    static GameObject Obj(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    static GameObject Hidden(string name, Transform parent)
    {
        return Hidden(Obj(name, parent));
    }

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }
}
