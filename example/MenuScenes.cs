// The host's builders of the Preloader, Main, Loading and Shop scenes.
using System;
using UnityEngine;

public static class MenuScenes
{
	/// <summary>
	/// Host.Start loads this scene first. It holds the player view with the main camera and the two
	/// lobbies, each object marked with a SingletParts id.
	/// </summary>
	public static void Preloader()
	{
		var gui = Build.Add<PreloaderGUI>("PreloaderGUI");
		gui.PreviewCopyright = Build.Obj("PreviewCopyright", gui.transform);
		gui.LoadProgress = Build.Label("LoadProgress", gui.transform);

		var view = Build.Obj("PlayerView");
		view.AddComponent<SingletParts>().uniqueId = SingletParts.Id.PlayerView;
		var playerView = view.AddComponent<PlayerView>();
		// Gets a fresh PlayerMove controller; Show prints this animator's state as the view's
		// state.
		Build.Animated(view, Controllers.PlayerMove());
		// Tagged main, so in the menus this camera is the one taps ray-cast from and that Show
		// tests colliders against.
		playerView.Camera = Build.Camera("Camera", view.transform, new Vector3(0f, 1.6f, 0f), true);
		playerView.audioListener = Build.Add<AudioListener>("audioListener", view.transform);
		playerView.menuMusic = Build.Add<GameBGMusic>("menuMusic", view.transform);
		playerView.menuMusic.audioClips = Build.Clips("Menu Theme");
		playerView.menuMusic.isPlayeOnStart = true;

		Lobby("MainLobby", SingletParts.Id.MainLobby);
		Lobby("ShopLobby", SingletParts.Id.ShopLobby);
	}

	static void Lobby(string name, SingletParts.Id id)
	{
		var lobby = Build.Obj(name);
		lobby.AddComponent<SingletParts>().uniqueId = id;
		// Door1 and Door2, both driven by the one shared Door controller.
		for (int i = 1; i <= 2; i++)
		{
			Build.Animated(Build.Add<Door>("Door" + i, lobby.transform).gameObject, Controllers.Door);
		}
	}

	public static void MainMenu()
	{
		var gui = Build.Add<MainGUI>("MainGUI");
		var t = gui.transform;
		gui.sound = Build.Toggle("Sound", t, gui.NGUI_Sound);
		gui.Joystick = Build.Toggle("Joystick", t, gui.NGUI_Joystick);
		gui.mainHitBlock = Build.Obj("mainHitBlock", t);
		gui.exitHitBlock = Build.Obj("exitHitBlock", t);
		gui.exitBtnBinding = Build.Binding("exitBtnBinding", t);
		// The exit binding starts enabled and the vote binding disabled.
		gui.voteBtnBinding = Build.Binding("voteBtnBinding", t, false);

		var menu = Build.Add<MenuGesture>("MenuGesture");
		// 256, the mask of MenuLayer that MenuButton puts its objects on.
		menu.hitLayer = 1 << Build.MenuLayer;
		// The host's tap command sends every TapRecognizer the point, and this one passes OnTap to
		// the MenuGesture object.
		menu.gameObject.AddComponent<TapRecognizer>();
		var m = menu.transform;
		// The buttons sit in rows at 5 units depth. The parent is at the origin, so these are also
		// world positions: y is 2.2, then 1.6, then 1, then 0.4. Show lists each one in view with
		// its screen point, which a tap command can then use.
		Build.MenuButton("StartGame", m, gui.NGUI_StartGame, new Vector3(0f, 2.2f, 5f));
		Build.MenuButton("ShowAchivement", m, gui.NGUI_ShowAchivement, new Vector3(-1.5f, 1.6f, 5f));
		Build.MenuButton("ShowScoresLeaderboard", m, gui.NGUI_ShowScoresLeaderboard, new Vector3(1.5f, 1.6f, 5f));
		Build.MenuButton("RateOrQuit", m, gui.NGUI_RateOrQuit, new Vector3(0f, 1f, 5f));
		Build.MenuButton("RateNow", m, gui.NGUI_RateNow, new Vector3(-1f, 0.4f, 5f));
		Build.MenuButton("DontRate", m, gui.NGUI_DontRate, new Vector3(0f, 0.4f, 5f));
		Build.MenuButton("Quit", m, gui.NGUI_Quit, new Vector3(1f, 0.4f, 5f));
	}

	public static void Loading()
	{
		var gui = Build.Add<LoadingGUI>("LoadingGUI");
		Build.Label("Loading", gui.transform, "Loading...");
		// The only object listed is the LoadingGUI's own object.
		gui.toRemove = new[] { gui.gameObject };
	}

	public static void Shop()
	{
		var gui = Build.Add<ShopGUI>("ShopGUI");
		var t = gui.transform;
		// The panel is built active, like every object Obj makes by default.
		gui.needMoreMoneyPanel = Build.Obj("needMoreMoneyPanel", t);
		Build.Button("HideNeedMoreMoney", gui.needMoreMoneyPanel.transform, gui.NGUI_HideNeedMoreMoney);
		Build.Button("NeedMoreMoneyBuy", gui.needMoreMoneyPanel.transform, gui.NGUI_NeedMoreMoneyBuy);
		gui.upgrade = Build.Sound("upgrade", t);
		gui.unlock = Build.Sound("unlock", t);
		gui.currentMoney = Build.Label("currentMoney", t);
		gui.currentLevel = Build.Label("currentLevel", t);
		gui.shopHitBlock = Build.Obj("shopHitBlock", t);
		gui.buyRealHitBlock = Build.Obj("buyRealHitBlock", t);
		gui.toMainBtnBinding = Build.Binding("toMainBtnBinding", t);
		gui.backBtnBinding = Build.Binding("backBtnBinding", t, false);
		Build.Button("StartGame", t, gui.NGUI_StartGame);
		Build.Button("LeaveGame", t, gui.NGUI_LeaveGame);
		Build.Button("ShowBuyReal", t, gui.NGUI_ShowBuyReal);

		var store = Build.Obj("BuyReal", t).transform;
		Build.Button("HideBuyReal", store, gui.NGUI_HideBuyReal);
		// Walks Item1 to Item4 inclusive by incrementing the enum, so it expects their values to
		// be consecutive.
		for (var item = UnibillController.ItemId.Item1; item <= UnibillController.ItemId.Item4; item++)
		{
			// The for-loop variable is one variable for the whole loop. Lambdas capturing it would
			// all see its final value, one past Item4, so each button captures this per-iteration
			// copy.
			var id = item;
			Build.Button("BuyReal " + id, store, () => gui.NGUI_BuyReal(id));
		}

		// A foreach variable is fresh in each iteration, so the lambdas below can capture type
		// without a copy.
		foreach (Weapon.Type type in Enum.GetValues(typeof(Weapon.Type)))
		{
			// Each weapon box is a root object, not a child of ShopGUI.
			var box = Build.Add<WeaponBox>("WeaponBox " + type);
			var b = box.transform;
			box.type = type;
			box.locked = Build.Obj("locked", b);
			// Button names carry the type, so Host.Find can tell the boxes' buttons apart by name.
			Build.Button("WeaponUnlock " + type, box.locked.transform, () => gui.NGUI_WeaponUnlock(type));
			box.unlocked = Build.Obj("unlocked", b);
			Build.Button("WeaponUpgrade " + type, box.unlocked.transform, () => gui.NGUI_WeaponUpgrade(type));
			Build.Button("WeaponUse " + type, box.unlocked.transform, () => gui.NGUI_WeaponUse(type));
			// Only the label's GameObject is kept, with the fixed text "equipped".
			box.current = Build.Label("current", b, "equipped").gameObject;
			box.unlockCost = Build.Label("unlockCost", b);
			box.currentCost = Build.Label("currentCost", b);
			box.currentLevel = Build.Label("currentLevel", b);
			box.rate = Build.Label("rate", b);
			box.ammo = Build.Label("ammo", b);
			box.reload = Build.Label("reload", b);
		}

		var hp = Build.Add<HPBox>("HPBox");
		hp.currentHP = Build.Label("currentHP", hp.transform);
		hp.upgradeHP = Build.Label("upgradeHP", hp.transform);
	}
}
