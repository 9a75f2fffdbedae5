using System;
using System.Reflection;
using Assets.Scripts.FPS;
using Assets.SWAT.GamePlay.CharacterRobot;
using UnityEngine;
using Mission = Assets.Scripts.FPS.SWAT_LevelData.LevelMission;

public static class MissionScene
{
	public static GameObject Player, Fps, Infrared, Car;
	public static GunHanddle Gun;
	public static SWAT_PlayerControler Pc;
	public static UIInit Ui;
	public static OverPanelInit Over;
	public static ShowFreeRevive Revive;
	public static RatePlane Rate;
	public static ButtonCtrl Ctrl;
	public static TipInit Tip;
	public static Spline[] Roads;
	public static Transform[] Starts;
	public static GameManager Gm => GameManager.instance;
	static Mission? edit;

	public static void Load(GameManager.GameMode mode, int levelIndex, Action<GameObject> fillLevel = null, Mission? mission = null)
	{
		Add<AudioSource>(null, "AudioManager").gameObject.AddComponent<AudioManager>();
		var data = Add<Data>();
		data.weaponPath = "Data/Weapon";
		data.levelPath = "Data/Level";
		EngineHost.Frame();
		Global.CurLevel = Data.levelMap[levelIndex];
		Global.CurrentMode = mode;
		Global.CurWeapon = Data.weaponList[Global.weaponIndex];
		Register(mode, levelIndex, fillLevel, mission);
		Application.LoadLevel(Global.mainScene);
		EngineHost.Frame();
	}

	// Registers the mission scene and the prefabs it loads for that level, for the host to build.
	public static void Register(GameManager.GameMode mode, int levelIndex, Action<GameObject> fillLevel = null, Mission? mission = null)
	{
		edit = mission;
		bool level = mode == GameManager.GameMode.Level;
		EngineHost.RegisterPrefab(level ? "Levels/Level " + levelIndex : mode + "/" + mode, () =>
		{
			var root = Missions(level ? 0 : 1).gameObject;
			fillLevel?.Invoke(root);
			return root;
		});
		EngineHost.RegisterPrefab("Arrow", () => new GameObject("Arrow"));
		Car = EngineHost.RegisterPrefab(null, () => new GameObject("Car", typeof(CarAnimator), typeof(CarStatus), typeof(NJGMapItem), typeof(BoxCollider)));
		EngineHost.RegisterPrefab("CommonUIRoot", () =>
		{
			var d = Fill(Add<CommonUIDetail>());
			d.buttonGroups = new[] { Obj(d.transform), Obj(d.transform), Obj(d.transform) };
			return d.gameObject;
		});
		EngineHost.RegisterScene(Global.mainScene, Build);
	}

	static SWAT_LevelData Missions(int count)
	{
		var data = Add<SWAT_LevelData>();
		data.Missions = new Mission[count];
		for (int i = 0; i < count; i++) data.Missions[i] = Goal(i == 12 ? 0 : 1, i == 12 ? 1 : 0, 0);
		return data;
	}

	public static Mission Goal(int kills, int cars, int score)
	{
		return new Mission { LimitTime = 40, KillEnemy = kills, ShootCar = cars, GetScore = score, PlayerPos = 2 };
	}

	static void Build()
	{
		var gm = Add<GameManager>();
		var ui = Obj(null).transform;
		Player = Obj(null);
		Player.tag = "MainPlayer";
		Player.AddComponent<CharacterController>();
		Player.AddComponent<AudioSource>();
		Pc = Player.AddComponent<SWAT_PlayerControler>();
		Gun = Player.AddComponent<GunHanddle>();
		Player.AddComponent<SWAT_UseLadder>().ClimbSpeed = 3;
		(Infrared = Gun.InfraredView = Obj(ui)).SetActive(false);
		Fps = gm.FPSCamera = Add<Camera>(Player.transform).gameObject;
		Fps.transform.localPosition = new Vector3(0, 1.6f, 0);
		gm.GunView = Add<Camera>(Fps.transform).gameObject;
		gm.ActionCamera = Add<Camera>().gameObject;
		gm.ActionCamera.GetComponent<Camera>().enabled = false;
		gm.weapons = new GameObject[6];
		Starts = gm.StartPos = new Transform[3];
		for (int i = 0; i < 6; i++) gm.weapons[i] = Obj(gm.GunView.transform);
		for (int i = 0; i < 3; i++) (Starts[i] = Obj(null).transform).position = new Vector3(i * 3, 0, 0);
		gm.LevelDatas = Missions(20);
		if (edit.HasValue) gm.LevelDatas.Missions[Global.CurLevel.index - 1] = edit.Value;
		Ui = gm.GamePlane = Add<UIInit>(ui);
		Ui.txt_Time = Add<UILabel>(Obj(Ui.transform).transform);
		Add<UISprite>(Obj(Ui.transform, "Life").transform, "LifeBar_Top");
		Fill(Ui).zoomSlider.onChange.Add(new EventDelegate(Pc, "Zoom"));
		Tip = Add<TipInit>(ui);
		Add<UILabel>(Fill(Tip).EnemyIcon, "Num");
		Add<UILabel>(Tip.CarIcon, "Num");
		Over = gm.OverPlane = Hidden(Fill(Add<OverPanelInit>(ui)));
		gm.ShowFreeRivive = (Revive = Hidden(Fill(Add<ShowFreeRevive>(ui)))).gameObject;
		gm.RatePanel = (Rate = Hidden(Fill(Add<RatePlane>(ui)))).gameObject;
		Ctrl = Fill(gm).ctrl;
		gm.PausePanel.SetActive(false);
		gm.GunZoom.SetActive(false);
		var npcs = Add<NpcContainer>();
		npcs.EnemyClips = npcs.Clips = new[] { "Idle", "Walk", "Observe", "Attack", "Run", "Dead" };
		var cars = Add<CarSpawner>();
		cars.cars = new[] { Car };
		Roads = cars.roads = new[] { Road(new Vector3(-50, 0, -60), new Vector3(50, 0, -60)), Road(new Vector3(-50, 0, -70), new Vector3(50, 0, -70)) };
	}

	public static Spline Road(Vector3 from, Vector3 to)
	{
		var s = Add<Spline>();
		Obj(s.transform).transform.position = from;
		Obj(s.transform).transform.position = to;
		return s;
	}

	static GameObject Obj(Transform parent, string name = "o")
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	static T Add<T>(Transform parent = null, string name = "o") where T : Component
	{
		return Obj(parent, name).AddComponent<T>();
	}

	static T Hidden<T>(T c) where T : Component
	{
		c.gameObject.SetActive(false);
		return c;
	}

	// Wires each object or component field the inspector left unset to a new child of that name.
	static T Fill<T>(T c) where T : Component
	{
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			var t = f.FieldType;
			if (f.GetValue(c) == null && (t == typeof(GameObject) || t.IsSubclassOf(typeof(Component))))
			{
				var go = Obj(c.transform, f.Name);
				f.SetValue(c, t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform : (object)go.AddComponent(t));
			}
		}
		return c;
	}
}
