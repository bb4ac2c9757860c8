// The host's builder of the Game scene: the player and its weapons, GameLogic with the four maps and their waves, the zombie and item prefabs, PauseController, Gestures and GameGUI.
using System;
using System.Linq;
using UnityEngine;
using static Build;

public static class GameScene
{
	/// <summary>
	/// The local functions below capture player, zombies, items, gameLogic and enemyCount, so the
	/// order of steps matters. Weapons need the player object. Maps, through MakeEnemy, need
	/// zombies, items and gameLogic to exist first.
	/// </summary>
	public static void Build()
	{
		var weaponTypes = (Weapon.Type[])Enum.GetValues(typeof(Weapon.Type));
		// Indexed by (int)Map.Type, so it must hold one entry per map type in enum order. The four
		// maps get 5, 5, 3 and 9 waves, which is 22 waves of 5 enemies, or 110 enemies.
		var waveCounts = new[] { 5, 5, 3, 9 };
		// Counts enemies over all maps and is never reset, so zombie types keep rotating from one
		// wave and one map to the next.
		int enemyCount = 0;

		var player = Add<Player>("Player");
		// Eye height of 1.6; tagging it main makes it the camera for ray casts and for Show.
		player.Camera = Camera("Camera", player.transform, new Vector3(0f, 1.6f, 0f), true);
		player.gameMusic = Add<GameBGMusic>("gameMusic", player.transform);
		player.gameMusic.audioClips = Clips("gameMusic");
		player.HitEffectPrefab = Engine.MakePrefab(Obj("HitEffectPrefab"));
		player.DeathEffect = Particles("DeathEffect", player.transform);
		// One weapon per Weapon.Type, in enum order, each a child of the player.
		player.weapons = weaponTypes.Select(MakeWeapon).ToArray();

		var zombies = ((ZombieController.Type[])Enum.GetValues(typeof(ZombieController.Type))).Select(MakeZombie).ToArray();
		var money = MakeItem<MoneyItem>("MoneyItem");
		money.EffectPrefab = MakeEffect();
		var hpItem = MakeItem<HPItem>("HPItem");
		hpItem.EffectPrefab = MakeEffect();
		// This one array is handed to every enemy as its item prefabs.
		var items = new Item[] { money, hpItem };

		var gameLogic = Add<GameLogic>("GameLogic");
		gameLogic.defeat = Sound("defeat", gameLogic.transform);
		gameLogic.win = Sound("win", gameLogic.transform);
		gameLogic.player = player;
		// Built last among the game objects because MakeMap reads gameLogic and MakeEnemy reads
		// zombies and items.
		gameLogic.Maps = ((Map.Type[])Enum.GetValues(typeof(Map.Type))).Select(MakeMap).ToArray();

		var pauseController = Add<PauseController>("PauseController");

		var gui = Add<GameGUI>("GameGUI");
		gameLogic.GameGui = gui;
		gui.player = player;
		gui.PauseController = pauseController;
		gui.GameLogic = gameLogic;
		gui.content = Obj("content", gui.transform);
		// The pause, defeat and win panels start inactive. Host.Find only sees active objects, so
		// their buttons cannot be clicked until a panel is shown.
		gui.pause = Obj("pause", gui.transform, active: false);
		gui.defeat = Obj("defeat", gui.transform, active: false);
		gui.win = Obj("win", gui.transform, active: false);

		var content = gui.content.transform;
		gui.hp = Label("hp", content);
		gui.clipCount = Label("clipCount", content);
		gui.bullets = Label("bullets", content);
		gui.HeartPulse = Add<TweenColor>("HeartPulse", content);
		gui.HeartPulse.from = Color.white;
		gui.HeartPulse.to = Color.red;
		Button("Pause", content, gui.NGUI_Pause);
		Button("Reload", content, gui.NGUI_Reload);
		// The pause binding starts enabled and the unpause one (below) disabled, matching which
		// panel is visible at start.
		gui.pauseBtnBinding = Binding("pauseBtnBinding", content);
		gui.JoystickController = Obj("JoystickController", content);

		var pause = gui.pause.transform;
		Button("UnPause", pause, gui.NGUI_UnPause);
		Button("Leave", pause, gui.NGUI_Leave);
		gui.sound = Toggle("Sound", pause, gui.NGUI_Sound);
		gui.Joystick = Toggle("Joystick", pause, gui.NGUI_Joystick);
		gui.unPauseBtnBinding = Binding("unPauseBtnBinding", pause, false);

		var defeat = gui.defeat.transform;
		gui.defeatKillCount = Label("defeatKillCount", defeat);
		gui.defeatMoneyCount = Label("defeatMoneyCount", defeat);
		Button("Restart", defeat, gui.NGUI_Restart);
		Button("Exit", defeat, gui.NGUI_Exit);

		var win = gui.win.transform;
		gui.winKillCount = Label("winKillCount", win);
		gui.winMoneyCount = Label("winMoneyCount", win);
		gui.winBonusCount = Label("winBonusCount", win);
		Button("Next", win, gui.NGUI_Next);
		Button("Exit", win, gui.NGUI_Exit);

		var gestures = Add<Gestures>("Gestures");
		gui.Gestures = gestures;
		// The masks are 512 for zombie hit zones and 1024 for items; a guiLayer mask of 0 matches
		// no layer.
		gestures.hitLayer = 1 << ZombieLayer;
		gestures.itemLayer = 1 << ItemLayer;
		gestures.guiLayer = 0;
		gestures.guiCamera = GuiCamera("guiCamera", gui.transform);
		gestures.player = player;
		// One unit in front of the GUI camera. The cursor sprites below are children of this
		// object, so Show finds guiCamera as their camera.
		gestures.Cursor = Obj("Cursor", gestures.guiCamera.transform, Vector3.forward);
		gestures.MoveJoystick = Add<OBVOVANDemo_Joystick>("MoveJoystick", gui.JoystickController.transform);
		gestures.ShotButton = Add<OBVOVANDemo_Button>("ShotButton", gui.JoystickController.transform);
		// One cursor sprite per weapon type, in the same order as player.weapons.
		gui.Cursors = weaponTypes.Select(type => new GameGUI.WeaponCursor
		{
			Cursor = Add<UISprite>("Cursor " + type, gestures.Cursor.transform),
			Type = type
		}).ToArray();

		Weapon MakeWeapon(Weapon.Type type)
		{
			var weapon = Add<Weapon>(type.ToString(), player.transform);
			var weaponAnimator = weapon.gameObject.AddComponent<WeaponAnimator>();
			weapon.type = type;
			weapon.weaponAnimator = weaponAnimator;
			weapon.pivot = Obj("pivot", weapon.transform).transform;
			weaponAnimator.weapon = weapon;
			weaponAnimator.ShotEffect = Particles("ShotEffect", weapon.transform);
			// The animator sits on the weapon's own object, next to WeaponAnimator.
			weaponAnimator.animator = Animated(weapon.gameObject, Controllers.Weapon);
			weaponAnimator.shot = Sound("shot", weapon.transform);
			weaponAnimator.clipOut = Sound("clipOut", weapon.transform);
			weaponAnimator.clipIn = Sound("clipIn", weapon.transform);
			weaponAnimator.boltIn = Sound("boltIn", weapon.transform);
			return weapon;
		}

		ZombieController MakeZombie(ZombieController.Type type)
		{
			// The root is passed to MakePrefab before any zombie component is added; every part
			// below hangs under it.
			var root = Engine.MakePrefab(Obj(type.ToString()));
			var zombie = root.AddComponent<ZombieController>();
			var zombieAnimator = root.AddComponent<ZombieAnimator>();
			Animated(root, Controllers.Zombie);
			var customization = root.AddComponent<ZombieCustomization>();
			zombie.type = type;
			zombie.ZombieAnimator = zombieAnimator;
			zombieAnimator.attack = Sound("attack", root.transform);
			zombieAnimator.death = Sound("death", root.transform);
			zombieAnimator.hit = Sound("hit", root.transform);
			zombieAnimator.hitEffect = Particles("hitEffect", root.transform);
			// The head and body objects are shared by the animator and the customisation
			// component.
			zombieAnimator.head = customization.head = Add<Renderer>("head", root.transform).gameObject;
			zombieAnimator.headEffect = Obj("headEffect", root.transform, active: false);
			zombieAnimator.body = customization.body = Add<Renderer>("body", root.transform).gameObject;
			zombieAnimator.fullExplosionEffect = Obj("fullExplosionEffect", root.transform, active: false);
			zombieAnimator.deathFallBackEffects = new[] { Obj("deathFallBackEffects", root.transform, active: false) };
			zombieAnimator.deathFallForwardEffects = new[] { Obj("deathFallForwardEffects", root.transform, active: false) };
			// Two materials per type, named by the type plus " A" and " B".
			customization.materials = new[] { new Material(type + " A"), new Material(type + " B") };
			customization.singleItems = new[] { Obj("singleItems", root.transform, active: false) };
			customization.weapons = new[] { Obj("weapons", root.transform, active: false) };
			var head = Add<ZombieHitZone>("Head", root.transform, new Vector3(0f, 1.7f, 0f));
			head.Zombie = zombie;
			head.effect = Particles("effect", head.transform);
			head.zoneHitRate = 2f;
			// Put on ZombieLayer so the 512 hitLayer mask of Gestures covers the head.
			Collide(head.gameObject, 0.2f, ZombieLayer);
			return zombie;
		}

		T MakeItem<T>(string name) where T : Item
		{
			var item = Add<T>(name);
			Engine.MakePrefab(item.gameObject);
			// Put on ItemLayer so the 1024 itemLayer mask covers it.
			Collide(item.gameObject, 0.3f, ItemLayer);
			return item;
		}

		GameObject MakeEffect()
		{
			var effect = Engine.MakePrefab(Obj("EffectPrefab"));
			effect.AddComponent<ParticleSystem>();
			return effect;
		}

		Map MakeMap(Map.Type type)
		{
			var map = Obj(type.ToString(), active: false).AddComponent<Map>();
			map.type = type;
			map.mapPrefab = Engine.MakePrefab(Obj("mapPrefab"));
			map.GameLogic = gameLogic;
			map.EnemyStacks = new EnemyStack[waveCounts[(int)type]];
			for (int w = 0; w < map.EnemyStacks.Length; w++)
			{
				var stack = Add<EnemyStack>("Wave" + (w + 1), map.transform);
				stack.Map = map;
				stack.Enemies = new Enemy[5];
				for (int i = 0; i < stack.Enemies.Length; i++)
				{
					// x steps across the row: -3, -1.5, 0, 1.5, 3 for i from 0 to 4. Depth is 6 +
					// 1.5 × ((i + w) % 5), so each wave shifts the pattern by one. For wave w=1,
					// enemy i=4 gives (5 % 5) = 0, so z = 6, while i=0 gives z = 7.5.
					stack.Enemies[i] = MakeEnemy(stack.transform, i, new Vector3(-3f + 1.5f * i, 0f, 6f + 1.5f * ((i + w) % 5)));
				}
				map.EnemyStacks[w] = stack;
			}
			return map;
		}

		Enemy MakeEnemy(Transform wave, int i, Vector3 position)
		{
			var enemy = Add<Enemy>("Enemy" + (i + 1), wave, position);
			enemy.ZombieControllerPrefabs = zombies;
			// Enemy number k gets zombie type k mod the number of types. For example, with three
			// types the 4th enemy built (k=3) takes the first type again.
			enemy.type = zombies[enemyCount++ % zombies.Length].type;
			enemy.ItemPrefabs = items;
			enemy.itemOffset = new Vector3(0f, 0.5f, 0f);
			// The body zone is 1 unit up with radius 0.4, on the zombie layer like the head.
			var body = Add<EnemyHitZone>("Body", enemy.transform, new Vector3(0f, 1f, 0f));
			body.enemy = enemy;
			Collide(body.gameObject, 0.4f, ZombieLayer);
			return enemy;
		}

		void Collide(GameObject go, float radius, int layer)
		{
			// The layer is set on the object the collider is added to, so ray-cast masks see the
			// collider on that layer.
			go.layer = layer;
			go.AddComponent<SphereCollider>().radius = radius;
		}
	}
}
