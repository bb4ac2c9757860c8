// Tests the engine stand-in through the game's scripts: prefs across runs, level loads, waves, the weapon cycle, pause-proof music and effects, and the unplaced helper scripts.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EngineTests
{
	/// <summary>
	/// Takes the place of a hit target. Damage only adds dmg to taken and ignores where the hit
	/// landed, so a test reads the total damage a weapon dealt from one field.
	/// </summary>
	public class Zone : HitZone
	{
		public float taken;

		public override void Damage(Vector3 hitPosition, float dmg)
		{
			taken += dmg;
		}
	}

	/// <summary>
	/// Stage and scene are stored in PlayerData before Application.LoadLevel, so they are already
	/// set when the new scene runs. The single Engine.Frame lets that scene run once before the
	/// caller inspects it.
	/// </summary>
	static void LoadGame(int stage)
	{
		PlayerData.SetCurrentStage(stage);
		PlayerData.SetCurrentScene("Game");
		Application.LoadLevel("Game");
		Engine.Frame();
	}

	[Fact]
	public void SettingsOfOneRunAreReadBackByTheNext()
	{
		// The first run clicks Sound and Joystick once each and picks the AK47. The prefs file
		// named by the PLAYERPREFS variable is copied right after, while it holds those settings.
		World.Start("wait 3", "click Sound", "click Joystick");
		PlayerData.SetCurrentWeaponType(Weapon.Type.AK47);
		var file = System.Environment.GetEnvironmentVariable("PLAYERPREFS");
		var saved = System.IO.File.ReadAllText(file);
		// The second Start must come up at full volume, so the first run's settings are not
		// carried in memory. Only writing the copied file back lets Restart find them again.
		World.Start("wait 3");
		Assert.Equal(1f, AudioListener.volume);
		System.IO.File.WriteAllText(file, saved);
		World.Restart("wait 3");
		var gui = World.Find<MainGUI>();
		// One click each turned sound off (volume 0, toggle false) and joystick on.
		Assert.Equal((0f, false, true), (AudioListener.volume, gui.sound.value, gui.Joystick.value));
		Assert.Equal(Weapon.Type.AK47, PlayerData.GetCurrentWeaponType());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LoadingKeepsPersistentObjectsAndAddsTheNamedSceneBeforeRemovingItself()
	{
		World.Start("wait 3");
		var keep = Build.Add<DontDestroy>("Keep");
		var mainObject = Build.Obj("MainObject");
		// StartGame plus 1.6 s leaves the menu: MainObject and MainGUI are gone, while the
		// DontDestroy object survives.
		World.Run("wait 0.1", "click StartGame", "wait 1.6");
		Assert.True(keep && !mainObject && World.Find<MainGUI>() == null);
		// Built after the switch. The asserts below show the shop arriving between 3 and 4.5 s
		// later, with LoadingGUI gone but LoadingObject and Keep still alive.
		var loadingObject = Build.Obj("LoadingObject");
		World.Run("wait 3");
		Assert.True(World.Find<LoadingGUI>() != null && World.Find<ShopGUI>() == null);
		World.Run("wait 1.5");
		Assert.True(keep && loadingObject && World.Find<LoadingGUI>() == null && World.Find<ShopGUI>() != null);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WavesKeepTheirStageShareAndCountOnlyThose()
	{
		World.Start("wait 3");
		// Stage 0 keeps one enemy per wave and stage 100 keeps three. With five waves,
		// PlayerData.enemyCount and the live Enemy count must be 5 and then 15.
		foreach (var (stage, kept) in new[] { (0, 1), (100, 3) })
		{
			LoadGame(stage);
			var waves = Object.FindObjectsOfType<EnemyStack>();
			Assert.Equal(5, waves.Length);
			// != null uses the stub's Object equality, where a destroyed object equals null, so
			// wave members that were dropped are not counted.
			Assert.All(waves, w => Assert.Equal(kept, w.Enemies.Count(e => e != null)));
			Assert.Equal(5 * kept, PlayerData.enemyCount);
			Assert.Equal(5 * kept, Object.FindObjectsOfType<Enemy>().Length);
		}
		// Each zombie's animator sits on the zombie itself, its attack object is a direct child,
		// and its head effect starts inactive.
		Assert.All(Object.FindObjectsOfType<ZombieController>(), z => Assert.True(z.ZombieAnimator.gameObject == z.gameObject && z.ZombieAnimator.attack.transform.parent == z.transform && !z.ZombieAnimator.headEffect.activeSelf));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WeaponEmptiesItsClipThenReloadsAndDamagesTheZoneItWasGiven()
	{
		World.Start("wait 3");
		LoadGame(0);
		World.Run("wait 3");
		var player = World.Find<Player>();
		var weapon = player.GetCurrentWeapon();
		var zone = Build.Add<Zone>("Zone");
		var collider = zone.gameObject.AddComponent<SphereCollider>();
		var clips = new List<int>();
		// Twelve shots 0.3 s apart empty the M9 clip one round at a time. The recorded counts run
		// from 11 down to 0, which is Range(0, 12) reversed.
		for (int i = 0; i < 12; i++)
		{
			player.Shot(collider, Vector3.zero);
			World.Run("wait 0.3");
			clips.Add(weapon.clipCount);
		}
		Assert.Equal(Enumerable.Range(0, 12).Reverse(), clips);
		// The reserve stays at 36 while firing, and each of the 12 hits on the Zone deals 60, for
		// 720 in all.
		Assert.Equal((Weapon.Type.M9, 36, 12 * 60f), (weapon.type, weapon.bullets, zone.taken));
		World.Run("wait 2");
		// Two seconds later the reload has moved 12 rounds from the reserve, taking it from 36 to
		// 24.
		Assert.Equal((12, 24), (weapon.clipCount, weapon.bullets));

		// A shot asked for during a shot or a reload is dropped and takes no target.
		var other = Build.Add<Zone>("Other");
		var otherCollider = other.gameObject.AddComponent<SphereCollider>();
		// The shot at otherCollider comes in the same frame as this one, and the next comes during
		// the reload, so both are dropped. The Wall carries no Zone, so the zone ends at 13 × 60 =
		// 780 and other at 0.
		player.Shot(collider, Vector3.zero);
		player.Shot(otherCollider, Vector3.zero);
		World.Run("wait 0.3", "click Reload");
		player.Shot(otherCollider, Vector3.zero);
		World.Run("wait 2");
		player.Shot(Build.Add<SphereCollider>("Wall"), Vector3.zero);
		World.Run("wait 0.3");
		Assert.Equal((13 * 60f, 0f), (zone.taken, other.taken));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MusicAndPlayingEffectsGoOnWhilePaused()
	{
		World.Start();
		var music = World.Find<PlayerView>().menuMusic;
		music.audioClips = new[] { new AudioClip("A", 1f) };
		var playing = Build.Add<ParticleAnimator>("Playing", music.transform).GetComponent<ParticleSystem>();
		var stopped = Build.Add<ParticleAnimator>("Stopped", music.transform).GetComponent<ParticleSystem>();
		playing.Play();
		Engine.Frame();
		music.audioClips = new[] { new AudioClip("B", 1f) };
		// With timeScale 0, the music still moves on from clip A (1 s long) to the new clip B.
		Time.timeScale = 0f;
		Engine.Run(2.5f);
		var source = music.GetComponent<AudioSource>();
		Assert.True(source.isPlaying && source.clip.name == "B");
		// The playing system's time grows by the full 2.5 s although timeScale is 0. The extra
		// 1/30 is the one Engine.Frame run before the pause, and the stopped system stays at 0.
		Assert.Equal(new[] { 2.5f + 1 / 30f, 0f }, new[] { playing.time, stopped.time }, new Near());
		Time.timeScale = 1f;
		Engine.Run(1f);
		// Back at timeScale 1, one more second gives 3.5 + 1/30, checked to three decimals.
		Assert.Equal(3.5f + 1 / 30f, playing.time, 3);
		music.Stop();
		Engine.Run(1.5f);
		// The source is silent 1.5 s after Stop, which is longer than clip B's 1 s.
		Assert.False(source.isPlaying);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ViewportCameraTakesTheRectBetweenItsCorners()
	{
		World.Fresh();
		var source = Build.Camera("Source", null, Vector3.zero, true);
		source.orthographic = true;
		source.orthographicSize = 1f;
		var viewport = Build.Add<UIViewport>("Viewport");
		viewport.topLeft = Build.Obj("TopLeft", null, new Vector3(-0.5f, 0.5f, 1f)).transform;
		viewport.bottomRight = Build.Obj("BottomRight", null, new Vector3(0.5f, -0.5f, 1f)).transform;
		viewport.fullSize = 2f;
		Engine.Frame();
		var camera = viewport.GetComponent<Camera>();
		// An ortho size of 1 shows y from -1 to 1, so corners at y 0.5 and -0.5 span viewport y
		// 0.25 to 0.75, a height of 0.5. The expected x of 0.35 and width of 0.3 hold for a 5:3
		// screen, where x spans ±5/3 and -0.5 maps to (5/3 - 0.5) / (10/3) = 0.35.
		Assert.Equal(new[] { 0.35f, 0.25f, 0.3f, 0.5f, 1f }, new[] { camera.rect.x, camera.rect.y, camera.rect.width, camera.rect.height, camera.orthographicSize }, new Near());
	}

	[Fact]
	public void DemoWeaponFiresPacedBulletsThatFlyAndExpire()
	{
		World.Fresh();
		var bullet = Engine.MakePrefab(Build.Obj("Bullet"));
		bullet.AddComponent<Rigidbody>();
		bullet.AddComponent<OBVOVANDemo_BulletDestroyer>();
		var gun = Build.Add<OBVOVANDemo_Weapon>("Gun");
		gun.MyBullet = bullet;
		gun.Muzzle = Build.Obj("Muzzle", gun.transform, Vector3.up).transform;
		// Turning the gun 90° about y points its forward along +x, and the muzzle sits one unit
		// up.
		gun.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		Engine.Frame();
		var counts = new List<int>();
		for (int i = 0; i < 10; i++)
		{
			gun.Shooting();
			counts.Add(Object.FindObjectsOfType<OBVOVANDemo_BulletDestroyer>().Length);
			Engine.Frame();
		}
		// A bullet appears on the fifth and the tenth Shooting call, one for every five frames.
		Assert.Equal(new[] { 0, 0, 0, 0, 1, 1, 1, 1, 1, 2 }, counts);
		var bullets = Object.FindObjectsOfType<Rigidbody>();
		// The first bullet was made on the fifth frame and has flown six frames of 1/30 s at 100
		// units/s: 6 / 30 × 100 = 20 = 600 / 30.
		Assert.True(bullets[0].velocity == new Vector3(100f, 0f, 0f) && bullets[0].transform.position == new Vector3(600f / 30f, 1f, 0f));
		// The first bullet is then about 1.1 s old and still alive. At about 1.3 s it is gone,
		// while the second, five frames younger, survives.
		Engine.Run(0.9f);
		Assert.True(bullets[0] && bullets[1]);
		Engine.Run(0.2f);
		Assert.True(!bullets[0] && bullets[1]);
	}

	[Fact]
	public void EnableTogglesEachObjectAfterItsOwnDelay()
	{
		World.Fresh();
		var shown = Build.Obj("Shown");
		var hidden = Build.Obj("Hidden", active: false);
		Build.Add<Enable>("Enable").aObjToSwitchEnable = new[] { new objToSwitchEnable { obj = shown, time = 0.5f }, new objToSwitchEnable { obj = hidden, time = 1f } };
		// Each entry toggles its object once after its own time: Shown goes off at 0.5 s and
		// Hidden comes on at 1 s. So at 0.7 s both are off, and at 1.2 s only Hidden is on.
		Engine.Run(0.7f);
		Assert.Equal((false, false), (shown.activeSelf, hidden.activeSelf));
		Engine.Run(0.5f);
		Assert.Equal((false, true), (shown.activeSelf, hidden.activeSelf));
	}

	/// <summary>
	/// Floats within 1e-3 of each other count as equal. Every hash is 0, so near values never
	/// differ by hash and Equals alone decides.
	/// </summary>
	class Near : IEqualityComparer<float>
	{
		public bool Equals(float a, float b) => System.Math.Abs(a - b) < 1e-3f;
		public int GetHashCode(float f) => 0;
	}
}
