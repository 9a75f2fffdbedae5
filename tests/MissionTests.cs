using System.Linq;
using Assets.Scripts.FPS;
using Assets.Scripts.SWAT;
using UnityEngine;
using Xunit;
using static MissionScene;
using M = GameManager.GameMode;

public class MissionTests : GameTest
{
	static void F(float s = 1f / 30) { EngineHost.Frame(s); }
	static void Click(GameObject b) { UIEventListener.Get(b).onClick(b); }
	static void Near(Vector3 a, Vector3 b) { Assert.True(Vector3.Distance(a, b) < 0.01f); }
	static T New<T>() where T : Component { return new GameObject().AddComponent<T>(); }
	static GameObject Box(string tag, Vector3 at, Vector3 size, bool trigger)
	{
		var b = New<BoxCollider>();
		b.tag = tag; b.size = size; b.isTrigger = trigger; b.transform.position = at;
		return b.gameObject;
	}
	[Theory]
	[InlineData(M.Level, 1, 39, "0/1", "", 100)]
	[InlineData(M.Challenge, 21, 39, "0", "As far as possible to kill more enemies!", 1000)]
	[InlineData(M.Survival, 22, 2, "0", "As far as possible to live!", 1000)]
	public void Begin(M mode, int level, int time, string kills, string describe, int cost)
	{
		PlayerPrefs.SetInt("Coin", 70);
		Load(mode, level);
		F(1.01f);
		Assert.Equal(time, Gm._CurTime);
		Assert.Equal(Starts[1].position, Player.transform.position);
		Assert.Equal(2, Object.FindObjectsOfType<SWAT_LevelData>().Length);
		var music = AudioManager.Instance.GetComponent<AudioSource>();
		Assert.True(music.isPlaying && music.clip.name == "GameBgm" && Ui.GoldNumLabel.text == "70");
		Assert.Equal(kills, Ui.EnemyNumLabel.text);
		Assert.Equal(mode != M.Level, Ui.CarTransform.gameObject.activeSelf);
		Assert.Equal(mode != M.Survival, Ui.txt_Time.transform.parent.gameObject.activeSelf);
		Assert.Equal(Global.CurLevel.title, Tip._levelNameLbl.text);
		Assert.Equal(mode == M.Level, Tip.EnemyIcon.gameObject.activeSelf);
		Assert.Equal(describe, Tip._levelDescribe.text);
		Assert.Equal(cost, Revive.GetCostbyMode());
	}

	[Fact]
	public void ShotShakes()
	{
		Load(M.Level, 1);
		Box("Wall", new Vector3(3, 1.6f, 10), new Vector3(10, 10, 1), false);
		Pc.Shoot();
		var bullet = GameObject.FindGameObjectWithTag("Bullet");
		Near(new Vector3(3, 1.6f, 9.5f), bullet.transform.position);
		Assert.True(bullet.GetComponent<SphereCollider>().isTrigger && Global.gunshooted);
		F(0.1f);
		Assert.True(Fps.transform.localPosition.y > 1.61f);
		for (int i = 0; i < 8; i++) F(0.25f);
		Assert.True(!Global.isShake && bullet == null);
		Near(new Vector3(0, 1.6f, 0), Fps.transform.localPosition);
	}

	[Fact]
	public void ZoomInfraredSwitch()
	{
		PlayerPrefs.SetInt("Weapon3", 1);
		Load(M.Level, 1);
		var cam = Fps.GetComponent<Camera>();
		Ui.zoomSlider.value = 0.5f;
		Assert.True(cam.fieldOfView == 24 && Ui.zoomLbl.text == "2x");
		Pc.InfraredTarget();
		Assert.False(Infrared.activeSelf);
		Pc.Zoom_Double();
		Assert.True(Gun.CurrentGun.Zooming && Infrared.activeSelf && Gm.GunZoom.activeSelf && cam.fieldOfView == 24);
		Pc.Zoom_Double();
		Assert.True(!Infrared.activeSelf && !Gm.GunZoom.activeSelf && cam.fieldOfView == 60);
		Pc.SwitchGun();
		Assert.True(Global.CurWeapon.id == 3 && Gm.weapons[2].activeSelf && !Gm.weapons[0].activeSelf);
		Pc.SwitchGun();
		Assert.Equal(0, Global.weaponIndex);
	}

	[Fact]
	public void TargetCar()
	{
		Load(M.Level, 13);
		var cars = Object.FindObjectsOfType<CarAnimator>();
		var target = Gm.Car;
		var other = cars.Single(c => c.gameObject != target);
		Assert.True(cars.Length == 2 && target.GetComponent<CarAnimator>().spline == Roads[1] && other.spline == Roads[0]);
		Assert.True(target.GetComponent<CarStatus>().isTarget && !other.GetComponent<CarStatus>().isTarget);
		Assert.True(target.GetComponent<NJGMapItem>().type == 4 && target.transform.childCount == 1);
		Fps.transform.LookAt(target.transform.position);
		Pc.Shoot();
		Pc.Shoot();
		Assert.Equal(1, Gm.DestroyCarsNum);
		var at = target.transform.position;
		F(21f);
		Assert.True(other == null && target.transform.position == at && Gm.nextLevel);
	}

	[Theory]
	[InlineData("OnGoodClick", 1, true)]
	[InlineData("OnSubmitClick", 1, true)]
	[InlineData("OnCloseClick", 0, true)]
	[InlineData("OnBadClick", 1, false)]
	public void Win(string click, int rate, bool goesOn)
	{
		Load(M.Level, 1);
		Gm.KillEnemyNum = 1;
		F(1.01f);
		Assert.True(Gm.RatePanel.activeSelf && Time.timeScale == 0);
		typeof(RatePlane).GetMethod(click).Invoke(Rate, null);
		F(0.5f);
		Assert.Equal(rate, PlayerPrefs.GetInt("Rate"));
		Assert.Equal(click == "OnGoodClick", RiseSdk.Instance.Calls.Contains("Rate"));
		Assert.Equal(goesOn, Over.gameObject.activeSelf);
		if (!goesOn) return;
		Assert.True(Over._successful.activeSelf && Over.Next.activeSelf && !Over._fail.activeSelf);
		Assert.Equal(new[] { 2, 2, 2, 3 }, new[] { "MaxLevel", "Level", "CurLevel", "StarNum1" }.Select(k => PlayerPrefs.GetInt(k)));
		Assert.Equal(Level.State.UnLock, Data.levelMap[2].state);
		Ctrl.OnNextClick();
		Assert.True(Global.CurLevel == Data.levelMap[2] && Application.loadedLevelName == "Loading" && Time.timeScale == 1);
	}

	[Theory]
	[InlineData(false, "cancel")]
	[InlineData(false, "coins")]
	[InlineData(true, "ad")]
	[InlineData(true, "ad, cancel")]
	public void Loss(bool death, string choice)
	{
		Load(M.Level, 2);
		if (death) Gm.HurtPlayer(100);
		else for (int i = 0; i < 41; i++) F(1.01f);
		Assert.True(Revive.gameObject.activeSelf && Time.timeScale == 0 && Revive._costLbl.text == "700");
		Assert.Equal(death, Revive._dead.activeSelf);
		if (choice.EndsWith("cancel"))
		{
			// An ad that never pays leaves the player free to give up.
			if (choice.StartsWith("ad")) Click(Revive._btn_FreeView);
			Click(Revive._btn_Cancle);
			Assert.True(Gm.gameOver && Over._fail.activeSelf && !Over._successful.activeSelf && Over._coins.text == "");
			Ctrl.OnNextClick();
			Assert.True(Global.CurLevel == Data.levelMap[2] && Application.loadedLevelName == "Loading");
			return;
		}
		if (choice == "coins")
		{
			Click(Revive._btn_GoOn);
			Assert.Equal("You Have No Enough Coins", Object.FindObjectOfType<CommonUIDetail>()._contentLbl.text);
			PlayerPrefs.SetInt("Coin", 750);
			Click(Revive._btn_GoOn);
			Assert.Equal(50, PlayerPrefs.GetInt("Coin"));
		}
		else
		{
			Click(Revive._btn_FreeView);
			Assert.Contains("ShowRewardAd", RiseSdk.Instance.Calls);
			RiseSdkListener.RewardAdWatched(1);
		}
		Assert.True(!Revive.gameObject.activeSelf && Gm.HeroHP == 100 && Gm._CurTime == (death ? 40 : 30) && Time.timeScale == 1);
		if (choice != "ad") return;
		Gm.HurtPlayer(100);
		Assert.True(Revive.gameObject.activeSelf && !Revive._btn_FreeView.activeSelf && Revive._costLbl.text == "1200");
	}

	[Fact]
	public void CancelOnLevelOneRatesThenFails()
	{
		Load(M.Level, 1);
		for (int i = 0; i < 41; i++) F(1.01f);
		Click(Revive._btn_Cancle);
		Assert.True(Gm.RatePanel.activeSelf && Time.timeScale == 0);
		Rate.OnCloseClick();
		Assert.True(Over._fail.activeSelf && !Over._successful.activeSelf && !Gm.RatePanel.activeSelf);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void Pause(bool escape)
	{
		Load(M.Level, 1);
		EngineHost.PressKey(KeyCode.Escape);
		F();
		Assert.True(Time.timeScale == 0 && Gm.IsGamePause && Gm.PausePanel.activeSelf && !Gm.EasyTouchControlsCanvas.enabled);
		Ctrl.OnResumeClick();
		Assert.True(Time.timeScale == 1 && !Gm.PausePanel.activeSelf && Gm.EasyTouchControlsCanvas.enabled);
		Ctrl.OnPauseClick();
		if (escape) EngineHost.PressKey(KeyCode.Escape);
		else Ctrl.OnHomeClick();
		F();
		Assert.True(Application.loadedLevelName == "StartPage" && Time.timeScale == 1);
	}

	[Fact]
	public void Ladder()
	{
		Load(M.Level, 1);
		var ladder = Box("Ladder", new Vector3(3, 1, 0.5f), new Vector3(2, 4, 2), true).AddComponent<Ladder>();
		ladder.transform.rotation = Quaternion.Euler(0, 180, 0);
		ladder.downPoint = new GameObject();
		(ladder.upPoint = new GameObject()).transform.position = Vector3.up;
		F();
		var use = Player.GetComponent<SWAT_UseLadder>();
		Assert.True(use.LatchedToLadder);
		use.UpdateLadder(0, 1);
		Near(new Vector3(3, 0.1f, 0), Player.transform.position);
		Box("LadderLand", new Vector3(3, 0, 0), Vector3.one, true);
		F();
		use.UpdateLadder(0, 1);
		Near(new Vector3(3, 0.2f, 0.1f), Player.transform.position);
		Player.transform.position = new Vector3(3, 0, -9);
		F();
		Assert.False(use.LatchedToLadder);
	}

	[Theory]
	[InlineData(M.Level, 1, Level.State.UnLock, 350)]
	[InlineData(M.Level, 1, Level.State.Complete, 220)]
	[InlineData(M.Level, 20, Level.State.Complete, 600)]
	[InlineData(M.Challenge, 21, Level.State.Challenge, 660)]
	[InlineData(M.Survival, 22, Level.State.Survival, 660)]
	public void ResultsCoins(M mode, int level, Level.State state, int coins)
	{
		Load(mode, level);
		Global.CurLevel.state = state;
		Gm._CurScore = 100;
		Gm.headShotNum = 2;
		Gm.KillEnemyNum = 3;
		Gm.nextLevel = true;
		Over.gameObject.SetActive(true);
		Assert.True(Over._successful.activeSelf && Over._coins.text == "" + coins);
		Assert.Equal(level >= 20, Over.Home.activeSelf && !Over.Next.activeSelf);
	}

	[Theory]
	[InlineData(1, 0, 0, "", true, 39)]
	[InlineData(0, 0, 0, "", false, 39)]
	[InlineData(1, 1, 0, "", false, 39)]
	[InlineData(1, 0, 50, "", false, 39)]
	[InlineData(1, 0, 0, "dead", false, 39)]
	[InlineData(1, 0, 0, "action", false, 40)]
	[InlineData(1, 0, 0, "pause", false, 40)]
	public void ClockAndPass(int kills, int cars, int score, string hold, bool pass, int time)
	{
		Load(M.Level, 2, null, Goal(1, cars, score));
		Gm.KillEnemyNum = kills;
		if (hold == "dead") Gm.HeroHP = 0;
		if (hold == "action") Gm.ActionCamera.GetComponent<Camera>().enabled = true;
		if (hold == "pause") Ctrl.OnPauseClick();
		F(1.01f);
		Assert.True(Gm._CurTime == time && Gm.nextLevel == pass);
	}

	[Theory]
	[InlineData(2, 0, 500, "0 - -70")]
	[InlineData(0, 3, 500, "- 0 -70")]
	[InlineData(1, 1, 9, "0 -70 -140")]
	public void HudRows(int kills, int cars, int score, string rows)
	{
		Load(M.Level, 1, null, Goal(kills, cars, score));
		Assert.Equal(rows, string.Join(" ", new[] { Ui.EnemyTransform, Ui.CarTransform, Ui.ScoreTransform }.Select(r => r.gameObject.activeSelf ? "" + r.localPosition.y : "-")));
		Assert.Equal("0/" + score, Ui.ScoreNumLabel.text);
	}

	[Fact]
	public void SplineAnimators()
	{
		var s = Road(Vector3.zero, new Vector3(10, 0, 0));
		s.customValues = new[] { 0f, 1f };
		var near = New<SplineAnimatorClosestPoint>();
		var custom = New<SplineAnimatorCustomValue>();
		near.spline = custom.spline = s;
		near.offset = 0.1f;
		(near.target = new GameObject().transform).position = new Vector3(4, 3, 0);
		custom.speed = 0.5f;
		var body = New<Rigidbody>();
		body.position = new Vector3(5, 2, 0);
		body.gameObject.AddComponent<SplineGravitySimulator>().spline = s;
		F(1f);
		Near(near.transform.position, custom.transform.position);
		Near(new Vector3(5, 0, 0), near.transform.position);
		Assert.Equal(new Color(0.5f, 0, 0.5f), custom.GetComponent<Renderer>().material.color);
		Near(new Vector3(0, -9.81f / 4, 0), body.velocity);
	}

	[Fact]
	public void ProjectorKeepYZAdjust()
	{
		var proj = New<Projector>();
		var keep = New<KeepYZRotation>();
		keep.transform.localEulerAngles = new Vector3(30, 40, 50);
		var adjust = New<Adjust>();
		(adjust.sprite = adjust.gameObject.AddComponent<SpriteRenderer>()).sprite = new Sprite();
		for (int i = 0; i < 5; i++) F(0.2f);
		Near(new Vector3(0, 0, -0.8f), proj.transform.position);
		Near(new Vector3(30, 0, 0), keep.transform.localEulerAngles);
		Assert.Equal(new[] { 0.5, 0.6, 0.8, 0.7 }, adjust.uvs.Select(v => System.Math.Round(v.x, 3)));
	}

	[Fact]
	public void MenuSniper()
	{
		var anim = New<Animation>();
		anim.gameObject.AddComponent<AudioSource>();
		var s = anim.gameObject.AddComponent<MainMenuSniper>();
		s.ShootTime = 5;
		s.ShootParticle = EngineHost.RegisterPrefab(null, () => new GameObject()).transform;
		(s.ShootParticlePosition = new GameObject().transform).position = new Vector3(1, 2, 3);
		F(4f);
		Assert.False(anim.isPlaying);
		F(2f);
		Assert.True(anim.IsPlaying("Attack01") || anim.IsPlaying("Attack02"));
		s.ShowShootParticle();
		Near(new Vector3(1, 2, 3), s.ShootParticlePosition.GetChild(0).position);
	}

	[Fact]
	public void WeaponItemSpin()
	{
		var gun = New<Rigidbody>();
		gun.isKinematic = true;
		var item = new GameObject();
		gun.transform.parent = item.transform;
		item.AddComponent<WeaponItem>();
		item.SendMessage("OnDragStart");
		item.SendMessage("OnDrag", new Vector2(5, 0));
		F(1f);
		Assert.Equal(0, gun.transform.eulerAngles.y, 2);
		item.SendMessage("OnDragEnd");
		F(1f);
		Assert.Equal(345, gun.transform.eulerAngles.y, 2);
	}

	[Theory]
	[InlineData(65432, 1, "01 : 05:4")]
	[InlineData(65432, 2, "01 : 05:43")]
	[InlineData(65005, 3, "01 : 05:005")]
	[InlineData(3725, 0, "1 : 02 : 05")]
	public void TimeUtilFormats(int value, int digits, string text)
	{
		Assert.Equal(text, digits == 0 ? TimeUtil.FormatSecondToString(value) : TimeUtil.FormatMilliSecondsToString(value, digits));
	}
}
