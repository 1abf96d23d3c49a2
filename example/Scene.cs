/*
 * Builds the game's whole object graph in code in one static pass: Build creates the managers,
 * car, egg, ground, camera, scenery, effects, bonus letters, level sections and shop, then calls
 * BuildCanvas for the UI. Every object comes from Go or Ui, which both go through Place to set the
 * parent, local position and optional tag, and components are attached through the Add extension.
 * Each field is filled with objects created just before it, so most lines depend on earlier ones
 * having run. Templates such as the egg, explosion, shop item and sections get all their children
 * and components before Engine.MakePrefab is called on them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds what the game's scene file would hold: every object the scripts reference, wired as the
/// inspector would, with art as blank placeholders (named clips, empty objects for meshes).
/// </summary>
public static class Scene
{
	/// <summary>
	/// Creation order matters beyond the managers, because later wiring reads transforms such as
	/// sound.transform or carGO.transform that exist only once their objects are made. Nothing here
	/// looks for existing objects, so each call to Build creates a complete new copy of the graph.
	/// </summary>
	public static void Build ()
	{
		// Managers first, in the order their Awake needs: ShopManager before EggExplode, and
		// SoundManager before GameLogic so the sound setting is loaded when the menu shows.
		GameObject light = Go("Light", null);
		// Each manager sits on its own root object. Locals are kept only for the managers wired
		// later, so InputHandler and ScoreManager get no further setup here.
		SoundManager sound = Go("SoundManager", null).Add<SoundManager>();
		ShopManager shop = Go("ShopManager", null).Add<ShopManager>();
		ThemeManager theme = Go("ThemeManager", null).Add<ThemeManager>();
		GameLogic logic = Go("GameLogic", null).Add<GameLogic>();
		Go("InputHandler", null).Add<InputHandler>();
		Go("ScoreManager", null).Add<ScoreManager>();
		AdsManager ads = Go("AdsManager", null).Add<AdsManager>();
		WordBonusManager bonus = Go("WordBonusManager", null).Add<WordBonusManager>();
		LevelSectionManager levels = Go("LevelSectionManager", null).Add<LevelSectionManager>();
		MenuLogic menu = Go("MenuLogic", null).Add<MenuLogic>();

		// The Light is added to the object created first. The spawn point is at (0, 2), the same
		// place the car is put below.
		logic.gameLight = light.Add<Light>();
		logic.spawnPointPlayer = Go("SpawnPoint", null, 0f, 2f).transform;

		// Sounds
		sound.menuAudioSource = Sound("MenuAudio", sound.transform, null);
		// The three manager sources are children of the SoundManager object and Sound receives
		// null for them, so they start without a clip. The named clips below go into separate
		// fields instead.
		sound.gameAudioSource = Sound("GameAudio", sound.transform, null);
		sound.coinAudioSource = Sound("CoinAudio", sound.transform, null);
		sound.audioButton = new AudioClip("Button");
		sound.audioCoin = new AudioClip("Coin");
		sound.audioEggExplode = new AudioClip("EggExplode");
		sound.audioError = new AudioClip("Error");
		sound.audioGameOver = new AudioClip("GameOver");
		sound.audioGameStart = new AudioClip("GameStart");
		sound.audioNewHighScore = new AudioClip("NewHighScore");
		sound.audioShopUnlock = new AudioClip("ShopUnlock");
		sound.audioBonusLetter = new AudioClip("BonusLetter");
		sound.audioScore = new AudioClip("Score");
		sound.audioCoinVideoReward = new AudioClip("CoinVideoReward");

		// Themes: 0 ice, 1 sand
		theme.themes = new[]
		{
			new ThemeManager.Theme { themeName = "ice", gameCameraBackgroundColor = new Color(0.55f, 0.8f, 0.95f), scoreTextColor = Color.white,
				groundGradientTopColor = new Color(0.85f, 0.95f, 1f), groundGradientBottomColor = new Color(0.4f, 0.6f, 0.9f),
				buttonColor = new Color(0.1f, 0.6f, 1f), carSmokeColor = new Color(0.9f, 0.95f, 1f) },
			new ThemeManager.Theme { themeName = "sand", gameCameraBackgroundColor = new Color(1f, 0.85f, 0.55f), scoreTextColor = new Color(0.45f, 0.25f, 0.1f) },
		};
		// The nine materials are shared placeholders, not per theme. The sand theme above sets
		// only its name, background and score colours, so its other colour fields keep the Color
		// struct default of all four components zero.
		theme.groundGradientMat = new Material("GroundGradient");
		theme.eggMat = new Material("Egg");
		theme.eggB1Mat = new Material("EggB1");
		theme.eggB2Mat = new Material("EggB2");
		theme.carBodyMat = new Material("CarBody");
		theme.carBottomBorderMat = new Material("CarBottomBorder");
		theme.carLightMat = new Material("CarLight");
		theme.carWheelOuterMat = new Material("CarWheelOuter");
		theme.carDecalMat = new Material("CarDecal");

		// Skins: the first egg and the first car are free
		shop.eggThemes = new[]
		{
			new ShopManager.EggTheme { type = ShopManager.EGGTYPE.EggA, price = 0, eggColor = Color.white, eggShopColor = Color.white },
			new ShopManager.EggTheme { type = ShopManager.EGGTYPE.EggA, price = 100, eggColor = new Color(1f, 0.8f, 0.2f), eggShopColor = new Color(1f, 0.8f, 0.2f) },
			new ShopManager.EggTheme { type = ShopManager.EGGTYPE.EggB, price = 200, eggColor = new Color(0.3f, 0.8f, 0.3f), eggColor2 = Color.white, eggShopColor = new Color(0.3f, 0.8f, 0.3f) },
			new ShopManager.EggTheme { type = ShopManager.EGGTYPE.EggB, price = 300, eggColor = new Color(0.9f, 0.3f, 0.6f), eggColor2 = new Color(1f, 0.9f, 0.2f), eggShopColor = new Color(0.9f, 0.3f, 0.6f) },
		};
		// Car prices follow the same steps as the eggs: 0, 100, 200, 300. The first car sets no
		// colour at all, so every colour stays zero, and only the third car turns hasDecal on.
		shop.carThemes = new[]
		{
			new ShopManager.CarTheme { price = 0 },
			new ShopManager.CarTheme { price = 100, carBodyColor = new Color(0.9f, 0.1f, 0.1f) },
			new ShopManager.CarTheme { price = 200, hasDecal = true, carBodyColor = Color.white, carDecalColor = new Color(0.1f, 0.1f, 0.9f) },
			new ShopManager.CarTheme { price = 300, carBodyColor = new Color(0.2f, 0.2f, 0.2f) },
		};

		// Car, wheels and egg
		GameObject carGO = Go("Car", null, 0f, 2f, "CAR");
		// The car body is tagged CAR at (0, 2) and gets its Rigidbody2D and BoxCollider2D before
		// the Car script, so both already exist when Car is added.
		carGO.Add<Rigidbody2D>();
		carGO.Add<BoxCollider2D>();
		Car car = carGO.Add<Car>();
		car.wheelSpeed = -1200f;
		// These attach points are children of the car, so their local offsets travel with it: the
		// coin effect point 3 above, the centre of mass 0.3 below and the egg spawn 1.2 above.
		car.fxCollectCoinPoint = Go("FxCoinPoint", carGO.transform, 0f, 3f).transform;
		car.centerOfMass = Go("CenterOfMass", carGO.transform, 0f, -0.3f).transform;
		car.eggSpawnPoint = Go("EggSpawnPoint", carGO.transform, 0f, 1.2f).transform;
		// The wheels sit 1.2 units either side of centre, and only the one at positive x is
		// flagged as front.
		car.wheelFront = Wheel("WheelFront", carGO.transform, 1.2f, true);
		car.wheelBack = Wheel("WheelBack", carGO.transform, -1.2f, false);
		// Only the engine and jump sources start with a clip; the SFX source gets null and stays
		// clipless.
		car.carEngineAudioSource = Sound("EngineAudio", carGO.transform, "Engine");
		car.carSFXAudioSource = Sound("SFXAudio", carGO.transform, null);
		car.carJumpAudioSource = Sound("JumpAudio", carGO.transform, "Jump");
		car.audioWheelHitGround = new AudioClip("WheelHitGround");
		car.audioCarCollision = new AudioClip("CarCollision");
		car.audioCarWater = new AudioClip("CarWater");
		car.audioCarExplosion = new AudioClip("CarExplosion");
		car.carFXSmoke = Go("Smoke", carGO.transform).Add<ParticleSystem>();
		car.carDecal = Go("CarDecal", carGO.transform);
		// ThemeManager and Car hold the very same ParticleSystem, so replacing the car's smoke
		// object means updating both fields.
		theme.carFXSmoke = car.carFXSmoke;

		// The egg is built at the scene root, not under the car, tagged EGG at the origin. Its
		// meshes, particles and components are all added before MakePrefab, and that same object
		// is then stored as the car's eggPrefab.
		GameObject egg = Go("Egg", null, 0f, 0f, "EGG");
		egg.Add<Rigidbody2D>();
		egg.Add<CircleCollider2D>();
		Egg eggScript = egg.Add<Egg>();
		eggScript.eggAMesh = Go("EggA", egg.transform);
		eggScript.eggBMesh = Go("EggB", egg.transform);
		eggScript.ps = Go("EggParticles", egg.transform).Add<ParticleSystem>();
		Engine.MakePrefab(egg);
		car.eggPrefab = egg;

		// Ground, water, dead zone
		Go("Ground", null, 0f, -1f, "GROUND").Add<BoxCollider2D>();
		// Water at x 200 and the dead zone 40 below the origin get trigger colliders. The ground,
		// one unit down, keeps a solid collider, and each of the three carries its own tag.
		Go("Water", null, 200f, -6f, "WATERDEADZONE").Add<BoxCollider2D>().isTrigger = true;
		Go("DeadZone", null, 0f, -40f, "DEADZONE").Add<BoxCollider2D>().isTrigger = true;

		// Camera
		GameCamera gameCamera = Go("GameCamera", null).Add<GameCamera>();
		// The Camera component lives on a child tagged MainCamera under the GameCamera object, so
		// moving the GameCamera object carries the camera with it.
		GameObject mainCamera = Go("MainCamera", gameCamera.transform, 0f, 0f, "MainCamera");
		gameCamera.gameCamera = mainCamera.Add<Camera>();
		gameCamera.gameCamera.orthographicSize = 12f;
		gameCamera.cameraOffsetInMenu = new Vector3(4f, 3f, 0f);
		gameCamera.cameraOffsetInGame = new Vector3(8f, 5f, 0f);
		// The curve runs from -40 at time 0 to -60 at time 1. With the linear AnimationCurve in
		// use here, time 0.5 gives -50.
		gameCamera.cameraDistanceZCurve = new AnimationCurve(new Keyframe(0f, -40f), new Keyframe(1f, -60f));

		// Scenery
		ForegroundCycle foreground = Go("Foreground", null).Add<ForegroundCycle>();
		BackgroundCycle background = Go("Background", null).Add<BackgroundCycle>();
		// iceProps and sandProps grow in step, so index i of envIceObjects and index i of
		// envSandObjects both belong to foreground piece i.
		List<GameObject> iceProps = new List<GameObject>(), sandProps = new List<GameObject>();
		for (int i = 0; i < 3; i++)
		{
			// Pieces are spaced 160 apart starting from -20, so i = 0, 1, 2 give x -20, 140 and
			// 300. The clouds use the same x values at height 20.
			GameObject piece = Go("Foreground" + i, foreground.transform, -20f + 160f * i, 0f);
			iceProps.Add(Go("Ice", piece.transform));
			sandProps.Add(Go("Sand", piece.transform));
			foreground.cycledObjects.Add(new ForegroundCycle.CycledObject { tr = piece.transform });
			// BackgroundCycle's list is filled with ForegroundCycle.CycledObject entries, the
			// nested type of the other class.
			background.cycledObjects.Add(new ForegroundCycle.CycledObject { tr = Go("Clouds" + i, background.transform, -20f + 160f * i, 20f).transform });
		}
		foreground.envIceObjects = iceProps.ToArray();
		foreground.envSandObjects = sandProps.ToArray();
		// The sky is a single object carrying FollowCamera, with one ice child and one sand child,
		// unlike the three foreground pieces.
		GameObject sky = Go("Sky", background.transform, 0f, 10f);
		sky.Add<FollowCamera>();
		background.envIceObjects = new[] { Go("SkyIce", sky.transform) };
		background.envSandObjects = new[] { Go("SkySand", sky.transform) };

		// Effects
		FXCarLanding landing = Go("FXCarLanding", null).Add<FXCarLanding>();
		// The landing ParticleSystem sits on the FXCarLanding object itself. The explosion's
		// system is on a separate root object, which becomes a prefab only after its
		// ParticleSystem is attached.
		landing.ps = landing.gameObject.Add<ParticleSystem>();
		FXExplosion explosion = Go("FXExplosion", null).Add<FXExplosion>();
		explosion.psPrefab = Go("Explosion", null);
		explosion.psPrefab.Add<ParticleSystem>();
		Engine.MakePrefab(explosion.psPrefab);
		FXCollectCoin coinPopup = Go("FXCollectCoin", null).Add<FXCollectCoin>();
		// The coin popup canvas faces the camera through LookAtCamera, and its label starts empty.
		coinPopup.canvas = Go("CoinPopup", coinPopup.transform);
		coinPopup.canvas.Add<Canvas>();
		coinPopup.canvas.Add<LookAtCamera>();
		coinPopup.label = Label("CoinPopupLabel", coinPopup.canvas.transform, "");
		EggExplode eggExplode = Go("EggExplode", null).Add<EggExplode>();
		eggExplode.eggAContainer = Go("ShardsA", eggExplode.transform);
		eggExplode.eggBContainer = Go("ShardsB", eggExplode.transform);
		// Each shard set is four Rigidbody2D children: ShardA0 to ShardA3 under ShardsA, and
		// ShardB0 to ShardB3 under ShardsB.
		eggExplode.eggParts = Shards("ShardA", eggExplode.eggAContainer.transform);
		eggExplode.eggBParts = Shards("ShardB", eggExplode.eggBContainer.transform);

		// Tutorial that follows the egg
		MessageHowTo howTo = Go("HowTo", null).Add<MessageHowTo>();
		GameObject howToCanvas = Go("HowToCanvas", howTo.transform);
		howToCanvas.Add<Canvas>();
		howToCanvas.Add<LookAtCamera>();
		// Localized returns the Text, but only its GameObject is stored in these fields.
		howTo.uiHowTo1 = Localized("HowTo1", howToCanvas.transform, "HOLD TO DRIVE", "MAINTIENS POUR ROULER").gameObject;
		howTo.uiHowTo2 = Localized("HowTo2", howToCanvas.transform, "KEEP THE EGG ON THE CAR", "GARDE L'OEUF SUR LA VOITURE").gameObject;

		// Share picture rig
		ScreenshotManager screenshot = Go("Screenshot", null).Add<ScreenshotManager>();
		screenshot.labelScore = Label("ScreenshotScore", screenshot.transform, "");
		screenshot.labelBestScore = Label("ScreenshotBest", screenshot.transform, "");
		screenshot.screenShotCamera = Go("ScreenshotCamera", screenshot.transform, 0f, 0f).Add<Camera>();
		// The third RenderTexture argument is the depth buffer size, so this is 512 by 512 pixels
		// with a 24-bit depth buffer.
		screenshot.renderTexture = new RenderTexture(512, 512, 24);
		screenshot.titleEnvIce = Go("ScreenshotIce", screenshot.transform);
		screenshot.titleEnvSand = Go("ScreenshotSand", screenshot.transform);

		// Bonus letters of the word
		bonus.bonusLetters = new BonusLetter[5];
		// Five letters match the five banner slots that BuildCanvas builds from "BONUS". If one
		// count changes, the other would be out of step.
		for (int i = 0; i < 5; i++)
		{
			// All five letters start at the same point (-2300, -1300) with the BONUSLETTER tag,
			// and letterID equals the array index, 0 to 4.
			GameObject letter = Go("BonusLetter" + i, null, -2300f, -1300f, "BONUSLETTER");
			letter.Add<CircleCollider2D>();
			bonus.bonusLetters[i] = letter.Add<BonusLetter>();
			bonus.bonusLetters[i].letterID = i;
			// collectAnim sits on a child object, and trAnim is that child's transform, not the
			// letter's own.
			bonus.bonusLetters[i].collectAnim = Go("Anim", letter.transform).Add<Animation>();
			bonus.bonusLetters[i].trAnim = bonus.bonusLetters[i].collectAnim.transform;
		}

		// Level sections: the start (ID 0) and three prefabs (IDs 1 to 3) with their obstacles
		levels.prefabSectionStart = StartSection();
		// Sections are built in this order, so prefabSections[i] has sectionID i + 1, while the
		// start section above is the only one with ID 0.
		levels.prefabSections = new[] { Section(1), Section(2), Section(3) };

		// Shop scenery and list
		shop.isShowingEggs = true;
		// The shop scenery is placed at y -1000, well apart from the level built around the
		// origin. Because isShowingEggs was set just before, it starts on eggs.
		shop.containerShop = Go("Shop", null, 0f, -1000f);
		shop.envIce = Go("ShopEnvIce", shop.containerShop.transform);
		shop.envSand = Go("ShopEnvSand", shop.containerShop.transform);
		shop.shopCamera = Go("ShopCamera", shop.containerShop.transform).Add<Camera>();
		shop.animationCar = Go("ShopCar", shop.containerShop.transform).Add<Animation>();
		// The shop decal and the two egg meshes are children of the objects holding the
		// Animations, so they move with those objects.
		shop.carDecal = Go("ShopCarDecal", shop.animationCar.transform);
		shop.animationEgg = Go("ShopEgg", shop.containerShop.transform).Add<Animation>();
		shop.eggA = Go("ShopEggA", shop.animationEgg.transform);
		shop.eggB = Go("ShopEggB", shop.animationEgg.transform);
		shop.shopItemPrefab = ShopItemPrefab();

		// The canvas comes last because its buttons bind to methods on both menu and shop, which
		// must already exist.
		BuildCanvas(menu, shop);
	}

	/// <summary>
	/// Creates one root Canvas holding the common, menu, game, game-over and shop panels, a
	/// frame-rate label and a fade overlay. It fills MenuLogic's fields, plus ShopManager's for the
	/// shop video button and item list. Btn binds every button directly to a method of menu or
	/// shop.
	/// </summary>
	static void BuildCanvas (MenuLogic menu, ShopManager shop)
	{
		GameObject canvasGO = Ui("Canvas", null);
		canvasGO.Add<Canvas>();
		Transform canvas = canvasGO.transform;

		// Common
		menu.panelCommon = Ui("PanelCommon", canvas);
		// The coin total's Text and its shake Animation share one object. The debug theme label
		// mirrors it on the other side, at x -300.
		menu.panelCommonCoinTotal = Label("CoinTotal", menu.panelCommon.transform, "0", 300f, 600f);
		menu.shakeCoinAnimation = menu.panelCommonCoinTotal.gameObject.Add<Animation>();
		menu.panelCommonDebugThemeId = Label("ThemeId", menu.panelCommon.transform, "", -300f, 600f);

		// Menu
		menu.panelMenu = Ui("PanelMenu", canvas);
		Transform panelMenu = menu.panelMenu.transform;
		// The title carries an Image, the Gradient component and the Animation stored for the
		// menu.
		GameObject title = Ui("Title", panelMenu, 0f, 400f);
		title.Add<Image>();
		title.Add<Gradient>();
		menu.panelMenuTitleAnimation = title.Add<Animation>();
		GameObject menuScores = Ui("MenuScores", panelMenu, 0f, 200f);
		menu.panelMenuScoresAnimation = menuScores.Add<Animation>();
		menu.panelMenuBestScoreText = Label("BestScore", menuScores.transform, "");
		menu.panelMenuPlayCountText = Label("PlayCount", menuScores.transform, "", 0f, -50f);
		Localized("MenuHint", panelMenu, "TAP TO PLAY", "TOUCHE POUR JOUER");
		GameObject menuButtons = Ui("MenuButtons", panelMenu, 0f, -500f);
		menu.panelMenuButtonsAnimation = menuButtons.Add<Animation>();
		// NoAds and Sound are made first, with two child images each. Under MenuButtons they
		// therefore come before Play, Leaderboard and Achievements, which are created inside the
		// array below.
		Button noAds = Btn("MenuNoAds", menuButtons.transform, menu.PressMenuButtonIAPNoAds);
		menu.panelMenuSpriteNoAds = Ui("SpriteNoAds", noAds.transform);
		menu.panelMenuSpriteNoAdsPro = Ui("SpriteNoAdsPro", noAds.transform);
		Button soundButton = Btn("MenuSound", menuButtons.transform, menu.PressMenuButtonToggleSFX);
		menu.panelMenuButtonImageSFXOn = Ui("SoundOn", soundButton.transform);
		menu.panelMenuButtonImageSFXOff = Ui("SoundOff", soundButton.transform);
		// The shop button is a child of the menu panel itself, outside the MenuButtons group.
		Button shopButton = Btn("MenuShop", panelMenu, menu.PressMenuButtonHero);
		menu.panelMenuButtonHeroAnimation = shopButton.gameObject.Add<Animation>();
		// The array order is Play, Leaderboard, Achievements, NoAds, Sound, Shop, which differs
		// from creation order. Each entry is the Image that Btn put on the same object as the
		// Button.
		menu.panelMenuButtonImages = new[]
		{
			Btn("MenuPlay", menuButtons.transform, menu.PressMenuButtonPlay).GetComponent<Image>(),
			Btn("MenuLeaderboard", menuButtons.transform, menu.PressMenuButtonGameCenter).GetComponent<Image>(),
			Btn("MenuAchievements", menuButtons.transform, menu.PressMenuButtonGameCenterAchievements).GetComponent<Image>(),
			noAds.GetComponent<Image>(), soundButton.GetComponent<Image>(), shopButton.GetComponent<Image>(),
		};
		menu.panelMenuEnvIceObjects = new[] { Ui("MenuEnvIce", panelMenu) };
		menu.panelMenuEnvSandObjects = new[] { Ui("MenuEnvSand", panelMenu) };

		// Game
		menu.panelGame = Ui("PanelGame", canvas);
		GameObject gameScores = Ui("GameScores", menu.panelGame.transform, 0f, 500f);
		menu.panelGameScoresAnimation = gameScores.Add<Animation>();
		menu.panelGameScore = Label("Score", gameScores.transform, "0");
		menu.panelGameScorePop = menu.panelGameScore.gameObject.Add<Animation>();
		menu.panelGameBestScore = Label("Best", gameScores.transform, "", 0f, 60f);
		// panelScoreText holds the same two Text objects as panelGameScore and panelGameBestScore,
		// not copies.
		menu.panelScoreText = new[] { menu.panelGameScore, menu.panelGameBestScore };
		Btn("GameEnd", menu.panelGame.transform, menu.PressGameEndGame);
		// The high score banner starts at y 1000 inside the game panel, with its own Animation and
		// HudNewHighScore, and no field keeps it.
		GameObject newHighScore = Ui("NewHighScore", menu.panelGame.transform, 0f, 1000f);
		newHighScore.Add<Animation>();
		newHighScore.Add<HudNewHighScore>();
		Localized("NewHighScoreText", newHighScore.transform, "NEW HIGH SCORE", "NOUVEAU RECORD");

		// Game over
		menu.panelGameOver = Ui("PanelGameOver", canvas);
		Transform panelGameOver = menu.panelGameOver.transform;
		GameObject gameOverScores = Ui("GameOverScores", panelGameOver, 0f, 300f);
		menu.panelGameOverScoresAnimation = gameOverScores.Add<Animation>();
		menu.panelGameOverScore = Label("GameOverScore", gameOverScores.transform, "");
		menu.panelGameOverBestScore = Label("GameOverBest", gameOverScores.transform, "", 0f, -80f);
		menu.panelGameOverVideoReward = Ui("VideoReward", panelGameOver, 0f, 100f);
		Label("VideoRewardText", menu.panelGameOverVideoReward.transform, "+20");
		GameObject gameOverButtons = Ui("GameOverButtons", panelGameOver, 0f, -300f);
		menu.panelGameOverButtonsAnimation = gameOverButtons.Add<Animation>();
		// The video and share buttons are made before the array so their objects can be kept. The
		// share image holds both an Animation and a RawImage.
		Button videoAd = Btn("GameOverVideo", gameOverButtons.transform, menu.PressGameOverButtonWatchVideoAd);
		menu.panelGameOverButtonVideoAd = videoAd.gameObject;
		menu.panelGameOverButtonVideoAdAnimation = videoAd.gameObject.Add<Animation>();
		Button share = Btn("GameOverShare", gameOverButtons.transform, menu.PressGameOverButtonShare);
		GameObject shareImage = Ui("ShareImage", share.transform);
		menu.panelGameOverButtonShareImageAnimation = shareImage.Add<Animation>();
		menu.panelGameOverButtonShareImageRawImage = shareImage.Add<RawImage>();
		// The array order is Retry, Rate, Leaderboard, the fourth button made here, then Video and
		// Share.
		menu.panelGameOverButtonImages = new[]
		{
			Btn("GameOverRetry", gameOverButtons.transform, menu.PressGameOverButtonRetry).GetComponent<Image>(),
			Btn("GameOverRate", gameOverButtons.transform, menu.PressGameOverButtonRateMe).GetComponent<Image>(),
			Btn("GameOverLeaderboard", gameOverButtons.transform, menu.PressGameOverButtonGameCenter).GetComponent<Image>(),
			Btn("GameOverFacebook", gameOverButtons.transform, menu.PressGameOverButtonFacebookTelbetor).GetComponent<Image>(),
			videoAd.GetComponent<Image>(), share.GetComponent<Image>(),
		};
		menu.panelGameOverBannerBonus = Ui("BannerBonus", panelGameOver, 0f, 500f);
		Transform banner = menu.panelGameOverBannerBonus.transform;
		// The two bonus coin labels read "+40" and "40", and they share the banner with the letter
		// slots.
		menu.panelGameOverBannerBonusCoins = Label("BonusCoins", banner, "+40").gameObject;
		menu.panelGameOverBannerBonusCoinsOff = Label("BonusCoinsOff", banner, "40").gameObject;
		menu.panelGameOverBannerBonusLettersOn = new GameObject[5];
		menu.panelGameOverBannerBonusLettersOff = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			// x = i * 60 - 120 spaces the five slots 60 apart around the centre: -120, -60, 0, 60,
			// 120. Each slot gets an On label with one letter of "BONUS" and an Off label "-" at
			// the same spot. Substring(i, 1) throws if the loop runs past the fifth character.
			menu.panelGameOverBannerBonusLettersOn[i] = Label("LetterOn" + i, banner, "BONUS".Substring(i, 1), i * 60f - 120f, 0f).gameObject;
			menu.panelGameOverBannerBonusLettersOff[i] = Label("LetterOff" + i, banner, "-", i * 60f - 120f, 0f).gameObject;
		}

		// Shop
		menu.panelShop = Ui("PanelShop", canvas);
		GameObject shopButtons = Ui("ShopButtons", menu.panelShop.transform, 0f, -500f);
		menu.panelShopButtonsAnimation = shopButtons.Add<Animation>();
		Btn("ShopBack", shopButtons.transform, menu.PressShopButtonBack);
		menu.panelShopButtonEggAnimation = Btn("ShopEggs", shopButtons.transform, menu.PressShopButtonShowEggs).gameObject.Add<Animation>();
		menu.panelShopButtonCarAnimation = Btn("ShopCars", shopButtons.transform, menu.PressShopButtonShowCars).gameObject.Add<Animation>();
		menu.panelShopButtonRestoreIAP = Btn("ShopRestore", shopButtons.transform, menu.PressShopButtonRestoreIAP).gameObject;
		// This one button binds to ShopManager rather than MenuLogic, and it is stored on shop.
		shop.buttonVideoAd = Btn("ShopVideo", shopButtons.transform, shop.PressShopButtonWatchVideoAd).gameObject;
		// listContent is the RectTransform of ShopList, placed at (-300, 300) inside the shop
		// panel.
		shop.listContent = Ui("ShopList", menu.panelShop.transform, -300f, 300f).transform;

		// Frame rate and screen fade
		Label("FPS", canvas, "", -320f, -600f).gameObject.Add<DebugFPS>();
		// The fade is created as the canvas's last child. In Unity UI later siblings draw over
		// earlier ones, so its image covers every panel above, and any UI added after it would
		// draw on top of the fade.
		ScreenFadeInOut fade = Ui("ScreenFade", canvas).Add<ScreenFadeInOut>();
		fade.imageGO = Ui("FadeImage", fade.transform);
		fade.image = fade.imageGO.Add<Image>();
	}

	/// <summary>
	/// Builds one shop entry as a UI template and returns it after MakePrefab. The root has an
	/// Image and a Button whose click goes to that same object's ShopItem. The egg, second egg, car
	/// and decal images are each kept both as an Image and as its GameObject, and a Locked panel
	/// holds the price label.
	/// </summary>
	static GameObject ShopItemPrefab ()
	{
		GameObject itemGO = Ui("ShopItem", null);
		itemGO.Add<Image>();
		ShopItem item = itemGO.Add<ShopItem>();
		// The Image is added before the Button, the same order Btn uses, and the listener is bound
		// to this item instance.
		itemGO.Add<Button>().onClick.AddListener(item.OnClick);
		itemGO.Add<ButtonScaleOnClick>();
		item.imageSelectedGO = Ui("Selected", itemGO.transform);
		item.imageEgg = Ui("ItemEgg", itemGO.transform).Add<Image>();
		item.imageEggGO = item.imageEgg.gameObject;
		item.imageEggB = Ui("ItemEggB", itemGO.transform).Add<Image>();
		item.imageEggBGO = item.imageEggB.gameObject;
		item.imageCar = Ui("ItemCar", itemGO.transform).Add<Image>();
		item.imageCarGO = item.imageCar.gameObject;
		item.imageCarDecal = Ui("ItemCarDecal", itemGO.transform).Add<Image>();
		item.imageCarDecalGO = item.imageCarDecal.gameObject;
		item.panelLocked = Ui("Locked", itemGO.transform);
		// The price Text is a child of Locked, so deactivating panelLocked hides the price as
		// well.
		item.price = Label("Price", item.panelLocked.transform, "");
		Engine.MakePrefab(itemGO);
		return itemGO;
	}

	/// <summary>
	/// Builds the ID 0 section: it ends at x 30 with its checkpoint at 25, and holds a start
	/// trigger, a tutorial canvas at (10, 4) with two localized prompts, and a letter point at (15,
	/// 3). It has no flags, coins or obstacles. StartPoint and EndPoint are children of the section
	/// itself, while everything else goes under Container.
	/// </summary>
	static GameObject StartSection ()
	{
		LevelSection section = Go("SectionStart", null).Add<LevelSection>();
		section.sectionID = 0;
		section.container = Go("Container", section.transform);
		Transform container = section.container.transform;
		// LevelSectionStartPoint is reached through the collider's gameObject, so both components
		// sit on StartTrigger.
		Go("StartTrigger", container).Add<BoxCollider2D>().gameObject.Add<LevelSectionStartPoint>();
		section.sectionStartPoint = Go("StartPoint", section.transform).transform;
		section.sectionEndPoint = Go("EndPoint", section.transform, 30f, 0f).transform;
		section.checkpoint = Go("Checkpoint", container, 25f, 0f).Add<Checkpoint>();
		section.checkpoint.gameObject.Add<BoxCollider2D>().isTrigger = true;
		GameObject tutorial = Go("Tutorial", container, 10f, 4f);
		tutorial.Add<Canvas>();
		tutorial.Add<LookAtCamera>();
		section.uiTapToPlay = Localized("TapToPlay", tutorial.transform, "TAP TO PLAY", "TOUCHE POUR JOUER").gameObject;
		section.uiTapToMove = Localized("TapToMove", tutorial.transform, "HOLD TO MOVE", "MAINTIENS POUR AVANCER").gameObject;
		section.bonusLetterSpawnPoint = Go("LetterPoint", container, 15f, 3f).transform;
		Engine.MakePrefab(section.gameObject);
		return section.gameObject;
	}

	/// <summary>
	/// A 40-unit section with its start trigger, checkpoint, two flags, three coins, a letter
	/// spawn point and two obstacles: 1 bumper and lift, 2 balance and ice ramp, 3 bomb and
	/// dynamic bumper.
	/// </summary>
	static GameObject Section (int id)
	{
		LevelSection section = Go("Section" + id, null).Add<LevelSection>();
		section.sectionID = id;
		section.container = Go("Container", section.transform);
		Transform container = section.container.transform;
		Go("StartTrigger", container).Add<BoxCollider2D>().gameObject.Add<LevelSectionStartPoint>();
		section.sectionStartPoint = Go("StartPoint", section.transform).transform;
		// EndPoint at x 40 sets the section's length, and the checkpoint sits 5 units before it,
		// at 35.
		section.sectionEndPoint = Go("EndPoint", section.transform, 40f, 0f).transform;
		section.checkpoint = Go("Checkpoint", container, 35f, 0f).Add<Checkpoint>();
		section.checkpoint.gameObject.Add<BoxCollider2D>().isTrigger = true;
		section.triggerScores = new TriggerScore[2];
		section.coins = new Coin[3];
		// Flags go at x 10 and 25 (10 + 15 * i). Each TriggerScore keeps a reference back to its
		// section, plus a label two units above its pivot.
		for (int i = 0; i < 2; i++)
		{
			GameObject flag = Go("Flag" + (i + 1), container, 10f + 15f * i, 0f);
			flag.Add<BoxCollider2D>().isTrigger = true;
			TriggerScore trigger = section.triggerScores[i] = flag.Add<TriggerScore>();
			trigger.attachedToSection = section;
			trigger.flagPivot = Go("Pivot", flag.transform).transform;
			trigger.labelCheckpointNumber = Label("Label", trigger.flagPivot, "", 0f, 2f);
		}
		// Coins go at x 5, 12 and 19 (5 + 7 * i), one unit up, tagged COIN, with trigger colliders
		// and a Mesh child.
		for (int i = 0; i < 3; i++)
		{
			GameObject coin = Go("Coin" + (i + 1), container, 5f + 7f * i, 1f, "COIN");
			coin.Add<CircleCollider2D>().isTrigger = true;
			section.coins[i] = coin.Add<Coin>();
			section.coins[i].mesh = Go("Mesh", coin.transform).transform;
		}
		// The letter point here is at (30, 3), where the start section uses (15, 3).
		section.bonusLetterSpawnPoint = Go("LetterPoint", container, 30f, 3f).transform;

		// Each branch fills only the arrays for its own obstacles. Section 1 never sets
		// levelDynamicObjects, and sections 2 and 3 never set bumpers or lifts.
		if (id == 1)
		{
			// Every branch places its two obstacles at x 12 and x 28. Here the lift's top is a
			// child with its own Rigidbody2D.
			Bumper bumper = Go("Bumper", container, 12f, 0f).Add<Bumper>();
			bumper.bumperConstantForce = bumper.gameObject.Add<ConstantForce2D>();
			bumper.bumperInner = Go("Inner", bumper.transform).transform;
			bumper.bumpForce = new Vector2(0f, 30f);
			bumper.startRandomWaitMax = 0.5f;
			Lift lift = Go("Lift", container, 28f, 0f).Add<Lift>();
			lift.liftTopTR = Go("LiftTop", lift.transform).transform;
			lift.liftTopRB = lift.liftTopTR.gameObject.Add<Rigidbody2D>();
			lift.limitVertical = new Vector2(0f, 4f);
			section.bumpers = new[] { bumper };
			section.lifts = new[] { lift };
		}
		else if (id == 2)
		{
			GameObject balanceGO = Go("Balance", container, 12f, 0f);
			Balance balance = balanceGO.Add<Balance>();
			balance.plank = Go("Plank", balanceGO.transform, 0f, 1f).transform;
			balance.plank.gameObject.Add<Rigidbody2D>();
			balance.cylinder = Go("Cylinder", balanceGO.transform).transform;
			GameObject rampGO = Go("RampIce", container, 28f, 0f);
			rampGO.Add<BoxCollider2D>();
			rampGO.Add<Rigidbody2D>();
			RampIce ramp = rampGO.Add<RampIce>();
			ramp.mesh = Go("Mesh", rampGO.transform);
			ramp.meshBroken = Go("MeshBroken", rampGO.transform);
			section.levelDynamicObjects = new LevelDynamicObject[] { balance, ramp };
		}
		else
		{
			// Every id other than 1 and 2 lands here, so Section(3) and any larger id get the bomb
			// and the dynamic bumper, and only the bomb goes into levelDynamicObjects.
			GameObject bombGO = Go("Bomb", container, 12f, 0.5f);
			bombGO.Add<CircleCollider2D>();
			bombGO.Add<Rigidbody2D>();
			bombGO.Add<PointEffector2D>();
			Bomb bomb = bombGO.Add<Bomb>();
			bomb.isKinematicOnGameStart = true;
			bomb.meshBomb = Go("MeshBomb", bombGO.transform);
			bomb.meshBombExploded = Go("MeshBombExploded", bombGO.transform);
			GameElementDynamicBumper1 dynamicBumper = Go("DynamicBumper", container, 28f, 0f).Add<GameElementDynamicBumper1>();
			dynamicBumper.bumperConstantForce = dynamicBumper.gameObject.Add<ConstantForce2D>();
			dynamicBumper.bumpForce = new Vector2(0f, 30f);
			dynamicBumper.startRandomWaitMax = 0.5f;
			section.levelDynamicObjects = new LevelDynamicObject[] { bomb };
		}

		// MakePrefab is called only once every child and component of the section is in place.
		Engine.MakePrefab(section.gameObject);
		return section.gameObject;
	}

	/// <summary>
	/// Wheels are children of the car at y -0.6, each with its own Rigidbody2D and
	/// CircleCollider2D, and tagged CAR like the body.
	/// </summary>
	static CarWheel Wheel (string name, Transform car, float x, bool isFront)
	{
		GameObject go = Go(name, car, x, -0.6f, "CAR");
		go.Add<Rigidbody2D>();
		go.Add<CircleCollider2D>();
		CarWheel wheel = go.Add<CarWheel>();
		wheel.isFront = isFront;
		return wheel;
	}

	/// <summary>
	/// Always returns four bodies in creation order, named with the given name followed by 0 to 3.
	/// </summary>
	static Rigidbody2D[] Shards (string name, Transform parent)
	{
		Rigidbody2D[] shards = new Rigidbody2D[4];
		for (int i = 0; i < 4; i++)
		{
			shards[i] = Go(name + i, parent).Add<Rigidbody2D>();
		}
		return shards;
	}

	/// <summary>
	/// A null clip name leaves the source without a clip; any other name gets a new placeholder
	/// AudioClip with that name.
	/// </summary>
	static AudioSource Sound (string name, Transform parent, string clip)
	{
		AudioSource source = Go(name, parent).Add<AudioSource>();
		source.clip = clip != null ? new AudioClip(clip) : null;
		return source;
	}

	/// <summary>
	/// Plain objects get an ordinary Transform and may be tagged. Ui objects get a RectTransform
	/// from creation and are never tagged.
	/// </summary>
	static GameObject Go (string name, Transform parent, float x = 0f, float y = 0f, string tag = null) =>
		Place(new GameObject(name), parent, x, y, tag);

	static GameObject Ui (string name, Transform parent, float x = 0f, float y = 0f) =>
		Place(new GameObject(name, typeof(RectTransform)), parent, x, y, null);

	/// <summary>
	/// A null parent leaves the object at the scene root, where its local position is also its
	/// world position. The position is set after SetParent, so x and y are relative to the new
	/// parent, and z is always 0. A null tag leaves the object's tag unchanged.
	/// </summary>
	static GameObject Place (GameObject go, Transform parent, float x, float y, string tag)
	{
		go.transform.SetParent(parent);
		go.transform.localPosition = new Vector3(x, y, 0f);
		if (tag != null)
		{
			go.tag = tag;
		}
		return go;
	}

	/// <summary>
	/// The Text goes on a new RectTransform object, and many callers pass an empty string.
	/// </summary>
	static Text Label (string name, Transform parent, string text, float x = 0f, float y = 0f)
	{
		Text label = Ui(name, parent, x, y).Add<Text>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// The Text starts empty at its parent's origin, and both strings go to the LocalizeMe
	/// component on the same object.
	/// </summary>
	static Text Localized (string name, Transform parent, string english, string french)
	{
		Text label = Label(name, parent, "");
		LocalizeMe localize = label.gameObject.Add<LocalizeMe>();
		localize.english = english;
		localize.french = french;
		return label;
	}

	/// <summary>
	/// The Image is added before the Button, and callers read the button's image back with
	/// GetComponent&lt;Image&gt;() on the button, so both must stay on one object.
	/// </summary>
	static Button Btn (string name, Transform parent, Action onClick)
	{
		GameObject go = Ui(name, parent);
		go.Add<Image>();
		Button button = go.Add<Button>();
		button.onClick.AddListener(onClick);
		go.Add<ButtonScaleOnClick>();
		return button;
	}

	/// <summary>
	/// An extension on GameObject, so calls read go.Add&lt;T&gt;() and can be chained. It returns
	/// the component that AddComponent creates.
	/// </summary>
	static T Add<T> (this GameObject go) where T : Component => go.AddComponent<T>();
}
