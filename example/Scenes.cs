// The engine's part for the example: the two scenes of the build, made as Unity loads them from the editor, with the
// fields that the Inspector sets. Art is blank: a sprite is a plain SpriteRenderer.
using System;
using System.Linq;
using System.Reflection;
using DragonBones;
using EZCameraShake;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// LoadScene runs the entry of this array at the build index, so index 0 builds the start scene
	/// and 1 the game scene; this must be registered before the first LoadScene.
	/// </summary>
	public static void Register()
	{
		SceneManager.s_BuildScenes = new Action[] { BuildInitialScene, BuildGameScene };
	}

	static void BuildInitialScene()
	{
		Add<InitialScene>("InitialScene");
		var loader = Add<SceneLoader>("SceneLoader");
		// The field is not public, so it is set by reflection to 1, the game scene's index above.
		// If the field is renamed, GetField returns null and SetValue throws only at run time.
		typeof(SceneLoader).GetField("scene", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(loader, 1);
	}

	/// <summary>
	/// Every field here is set while building, before LoadScene awakes anything. Awake methods can
	/// therefore rely on them, such as SoundManager.Awake using its sources and finding the
	/// UIController built further down.
	/// </summary>
	static void BuildGameScene()
	{
		Add<Game>("Game");
		var gpc = Add<GameProcessController>("GameProcessController");
		// The balance is a component on the controller's own object, not an object of its own.
		gpc.m_Balance = gpc.gameObject.AddComponent<GameBalance>();
		gpc.m_AndroidLeaderboardId = GPGSIds.leaderboard_top_players;
		gpc.m_RemoveAdsId = "remove_ads";
		gpc.m_Purchaser = Add<Purchaser>("Purchaser");
		// The item's id is the very string in m_RemoveAdsId, so a purchase of that id finds this
		// item in Purchaser.ProcessPurchase.
		gpc.m_Purchaser.m_Items.Add(new StoreItem { m_ProductId = gpc.m_RemoveAdsId });
		gpc.m_AdManager = Add<AdManager>("AdManager");
		gpc.m_EnemiesController = Add<EnemiesController>("EnemiesController");
		gpc.m_EnemiesController.m_AppearanceTime = 0.3f;

		var sound = gpc.m_SoundManager = Add<SoundManager>("SoundManager");
		sound.m_MusicSource = sound.gameObject.AddComponent<AudioSource>();
		sound.m_SoundSource = sound.gameObject.AddComponent<AudioSource>();
		// Each public AudioClip field of SoundManager gets a clip named after the field without
		// its first two characters, e.g. m_GameMusic gives "GameMusic". A new clip field is filled
		// with no change here.
		foreach (var clip in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
		{
			clip.SetValue(sound, new AudioClip { name = clip.Name.Substring(2) });
		}

		// The camera that the game shakes, the one that kills shake, and the blur behind the menus.
		gpc.m_CameraMove = Add<CameraShaker>("CameraMove");
		// MainCamera is a child of CameraMove, so moving CameraMove carries MainCamera with it.
		gpc.m_CameraShake = Add<CameraShaker>("MainCamera", gpc.m_CameraMove.transform);
		gpc.m_CameraShake.gameObject.AddComponent<CameraFilterPack_Blur_Blurry>();

		gpc.m_Sky = Sprite("Sky").transform;
		gpc.m_Mountains = Sprite("Mountains", null, 0, 2).transform;
		gpc.m_Grass = Sprite("Grass", null, 0, -1).transform;
		gpc.m_SkyParallaxDelta = 0.25f;
		gpc.m_MountainsParallaxDelta = 0.5f;
		gpc.m_GrassParallaxDelta = 1;
		gpc.m_DayNightController = Add<DayNightController>("DayNightController");
		// The day and night tint goes on the same sky sprite whose transform the controller gets
		// for parallax.
		gpc.m_DayNightController.m_Sky = gpc.m_Sky.GetComponent<SpriteRenderer>();

		Point(gpc, "m_PlayerRightSpawnPoint", 1.5f);
		Point(gpc, "m_PlayerLeftSpawnPoint", -1.5f);
		Point(gpc, "m_CoinsSpawnPoint", 0, 3);
		Point(gpc, "m_TopPathPosition0", -0.5f, 3.5f);
		Point(gpc, "m_TopPathPosition1", 0.5f, 3.5f);
		// Four slots per side, index 0 the farthest: m_EnemyLeftPosition0 is at x -12 and
		// m_EnemyRightPosition3 at x 1.5.
		float[] enemyX = { 12, 8, 4, 1.5f };
		for (int i = 0; i < enemyX.Length; i++)
		{
			Point(gpc, "m_EnemyLeftPosition" + i, -enemyX[i]);
			Point(gpc, "m_EnemyRightPosition" + i, enemyX[i]);
		}

		var player = Sprite("Player").AddComponent<Player>();
		player.gameObject.AddComponent<KeyboardControls>();
		player.gameObject.AddComponent<Collider2D>();
		player.m_AttackTime = 0.3f;
		player.m_JumpPuffPrefab = Puff("JumpPuff", 0);
		player.m_Animator = Add<UnityArmatureComponent>("PlayerBody", player.transform);
		player.m_AttackBody = Sprite("PlayerAttack", player.transform, 0.5f);
		player.m_DeathPuffSpawnPoint = Obj("DeathPuffSpawnPoint", player.transform).transform;
		player.m_JumpPuffSpawnPoint = Obj("JumpPuffSpawnPoint", player.transform).transform;
		// The player is built as a live object, then marked an asset together with all its
		// children. It is never awoken or updated and serves only as the template that is cloned.
		gpc.m_PlayerPrefab = Prefab(player);

		var enemy = Sprite("Enemy").AddComponent<Enemy>();
		enemy.m_Animator = Add<UnityArmatureComponent>("EnemyBody", enemy.transform);
		enemy.m_Shield = Sprite("Shield", enemy.transform, 0.5f);
		enemy.m_AttackBody = Sprite("EnemyAttack", enemy.transform, 0.5f);
		enemy.m_DeathPuffSpawnPoint = Obj("DeathPuffSpawnPoint", enemy.transform).transform;
		enemy.m_BonusSpawnPoint = Obj("BonusSpawnPoint", enemy.transform, 0, 1.5f).transform;
		gpc.m_EnemyPrefab = Prefab(enemy);
		gpc.m_Bonus = Prefab(Sprite("Bonus").AddComponent<Bonus>());
		gpc.m_PlayerDeathPuff = Puff("PlayerDeathPuff", 1);
		gpc.m_EnemyDeathPuff = Puff("EnemyDeathPuff", 1);
		var coin = Sprite("Coin");
		coin.tag = "coin";
		// The collider lets the engine's trigger check pair coins with other colliders such as the
		// player's.
		coin.AddComponent<Collider2D>();
		gpc.m_CoinPrefab = Prefab(coin);
		gpc.m_CoinDeathPrefab = Puff("CoinPuff", 0);

		var ui = gpc.m_UIController = Add<UIController>("UIController");
		var walls = ui.m_Walls = Add<DoorsController>("Walls", ui.transform);
		walls.m_LeftDoor = Sprite("LeftDoor", walls.transform).transform;
		walls.m_RightDoor = Sprite("RightDoor", walls.transform).transform;

		// Screen returns the parent for the texts and buttons, and gives the screen object itself
		// to UIController's field.
		var menu = Screen("MainMenu", ui, out ui.m_MainMenu);
		ui.m_CoinsText = Add<Text>("Coins", menu);
		ui.m_TopScoreText = Add<Text>("TopScore", menu);
		Tappable("Play", menu, ui.GoToGame);
		var settings = ui.m_SettingsPanel = Add<SettingsPanel>("SettingsPanel", menu);
		// The panel is a child of the menu and is shown by activating it; its Close button hides
		// it again through SettingsPanel.Hide.
		Tappable("Settings", menu, () => settings.gameObject.SetActive(true));
		Tappable("Leaderboard", menu, gpc.ShowLeaderBoard);
		ui.m_RestoreProducts = Tappable("Restore", menu, gpc.RestorePurchases);
		Tappable("Close", settings.transform, settings.Hide);
		var android = Add<OnlyAndroid>("OnlyAndroid", settings.transform).transform;
		ui.m_MusicToggleAndroid = Toggle("Music", android);
		ui.m_SoundToggleAndroid = Toggle("Sound", android);
		var ios = Add<OnlyIOS>("OnlyIOS", settings.transform).transform;
		ui.m_MusicToggleIOS = Toggle("MusicIOS", ios);
		ui.m_SoundToggleIOS = Toggle("SoundIOS", ios);

		var game = Screen("GameUI", ui, out ui.m_GameUI);
		ui.m_GameCoinsText = Add<Text>("GameCoins", game);
		ui.m_ProgressBar = Add<Image>("TimeBar", game);
		ui.m_EnemyCount = Add<Text>("EnemyCount", game);
		ui.m_MoveLeftButton = Tappable("MoveLeft", game, gpc.MovePlayerLeft);
		ui.m_MoveRightButton = Tappable("MoveRight", game, gpc.MovePlayerRight);
		var hands = gpc.m_Hands = Add<TutorialHands>("TutorialHands", game);
		hands.m_LeftHand = Sprite("LeftHand", hands.transform, -1.5f, -2);
		hands.m_RightHand = Sprite("RightHand", hands.transform, 1.5f, -2);

		var over = Screen("GameOver", ui, out ui.m_GameOver);
		ui.m_ScoreText = Add<Text>("Score", over);
		ui.m_TopScoreGameOverText = Add<Text>("TopScoreGameOver", over);
		ui.m_RemoveAdsButton = Tappable("RemoveAds", over, gpc.RemoveAds);
		ui.m_ContinueButtonVideo = Tappable("ContinueVideo", over, gpc.ShowVideoAndContinue);
		ui.m_ContinueButtonCoins = Tappable("ContinueCoins", over, gpc.PayCoinsAndContinue);
		// With a null action Tappable adds no listener, so a tap here calls nothing of the game.
		ui.m_ContinueButtonDisabled = Tappable("ContinueDisabled", over, null);
		ui.m_ContinueButtonUnlocked = Tappable("ContinueUnlocked", over, ui.ContinueGame);
		Tappable("Home", over, ui.GoToMainMenu);
		Tappable("Restart", over, ui.GoToGame);

		var fps = Add<Text>("FPS");
		// The FPS text sits outside the UI screens, so it is shown whichever screen is active.
		fps.gameObject.AddComponent<FPSDisplay>().m_Text = fps;
	}

	/// <summary>
	/// The parent is set before the position, so x and y are relative to the parent, or world
	/// coordinates when the parent is null.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y);
		return go;
	}

	static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component, new()
	{
		return Obj(name, parent, x, y).AddComponent<T>();
	}

	static GameObject Sprite(string name, Transform parent = null, float x = 0, float y = 0)
	{
		return Add<SpriteRenderer>(name, parent, x, y).gameObject;
	}

	/// <summary>A transform field of the controller, on an empty object named after it.</summary>
	static void Point(GameProcessController gpc, string field, float x, float y = 0)
	{
		// The object is named after the field without its first two characters:
		// "m_CoinsSpawnPoint" gives an object "CoinsSpawnPoint" at (0, 3). An unknown field name
		// gives null from GetField, and SetValue then throws.
		typeof(GameProcessController).GetField(field).SetValue(gpc, Obj(field.Substring(2), null, x, y).transform);
	}

	static T Prefab<T>(T part) where T : UnityEngine.Object
	{
		// The argument is either a GameObject or a Component, whose object is marked. It is
		// returned unchanged so callers keep their typed reference.
		Engine.MakeAsset(part as GameObject ?? (part as Component).gameObject);
		return part;
	}

	static GameObject Puff(string name, float drift)
	{
		// Every puff uses EnemyDeathPuff, and the drift sets both deltas alike: 0 for the jump and
		// coin puffs, 1 for the death puffs.
		var puff = Sprite(name).AddComponent<EnemyDeathPuff>();
		puff.m_XDelta = puff.m_YDelta = drift;
		return Prefab(puff.gameObject);
	}

	/// <summary>A UI state, hidden until UIController shows it.</summary>
	static Transform Screen(string name, UIController ui, out GameObject screen)
	{
		screen = Obj(name, ui.transform);
		// Inactive at build, so AwakeTree skips the screen and everything under it until
		// UIController shows it.
		screen.SetActive(false);
		return screen.transform;
	}

	static Button Tappable(string name, Transform parent, UnityAction onClick)
	{
		var button = Add<Button>(name, parent);
		button.gameObject.AddComponent<ScaleOnClick>();
		if (onClick != null)
		{
			button.onClick.AddListener(onClick);
		}
		return button;
	}

	static UIToggle Toggle(string name, Transform parent)
	{
		var toggle = Add<UIToggle>(name, parent);
		toggle.gameObject.AddComponent<ScaleOnClick>();
		// The check mark is a child sprite named after the toggle, e.g. "MusicChecked";
		// UIToggle.Update shows it only while m_Checked is true.
		toggle.m_CheckMark = Sprite(name + "Checked", toggle.transform);
		return toggle;
	}
}
