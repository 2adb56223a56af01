// The engine's part: builds the scenes "menu", "game" and "youtube" with the objects and the
// inspector values that the scripts expect. Art and sound are blank placeholders.
using System;
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		// These names must match the level strings of LoadLevelEvent below: "game" from the menu's
		// loader, "menu" from the game's, "youtube" from the demo button.
		Engine.Register("menu", Menu);
		Engine.Register("game", Game);
		Engine.Register("youtube", Youtube);
	}

	/// <summary>
	/// While a scene is being built, SetActive and AddComponent wake nothing; LoadScene activates
	/// the roots once the build ends.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	// A panel that slides in from above when played forward, and out again when played back.
	static TweenPosition Panel(string name, GameObject parent = null)
	{
		TweenPosition tween = Make(name, parent).AddComponent<TweenPosition>();
		// The panel starts at its from point, 1000 units up, so it is out of view until the tween
		// runs.
		tween.from = tween.transform.localPosition = new Vector3(0, 1000, 0);
		tween.duration = 0.5f;
		// Disabled so the slide does not play when the scene starts.
		tween.enabled = false;
		return tween;
	}

	static MyNGUIButtonMessage Button(string name, GameObject parent, GameObject target, string function)
	{
		MyNGUIButtonMessage button = Make(name, parent).AddComponent<MyNGUIButtonMessage>();
		button.gameObject.AddComponent<UIButton>();
		button.target = target;
		button.targetFunction = function;
		return button;
	}

	static PurchaseBooster Booster(string name, GameObject parent, string inApp, string pref)
	{
		PurchaseBooster booster = Make(name, parent).AddComponent<PurchaseBooster>();
		booster.inAppString = inApp;
		booster.playerPref = pref;
		booster.value = 1;
		// Only entries with an in-app id are one-time purchases and get an inactive "Purchased"
		// sibling; Restore passes none.
		booster.oneTimePurchase = inApp != "";
		if (booster.oneTimePurchase) booster.purchasedButton = Make(name + "Purchased", parent, false);
		return booster;
	}

	static SetStarColors Stars(GameObject parent)
	{
		SetStarColors stars = Make("Stars", parent).AddComponent<SetStarColors>();
		stars.star1 = Make("Star1", stars.gameObject).AddComponent<Renderer>();
		stars.star2 = Make("Star2", stars.gameObject).AddComponent<Renderer>();
		stars.star3 = Make("Star3", stars.gameObject).AddComponent<Renderer>();
		return stars;
	}

	static GameObject Piece(string name)
	{
		// As a prefab the piece stays inactive in the scene; copies made by Instantiate come out
		// active.
		GameObject piece = Engine.Prefab(Make(name));
		piece.AddComponent<PieceScript>();
		return piece;
	}

	/// <summary>
	/// A clip with a name and no data.
	/// </summary>
	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	static void Menu()
	{
		MyInputBehavior input = Make("Main Camera").AddComponent<MyInputBehavior>();
		input.cam = input.gameObject.AddComponent<Camera>();

		AdHandler ads = Make("AdHandler").AddComponent<AdHandler>();
		ads.adColonyAppID_gp = "app";
		ads.adColonyZoneID_gp = "interstitial-zone";
		ads.adColonyZoneID_v4vc_gp = "video-zone";
		ads.unityAdsKey_gp = "key";
		ads.unityAdsIntCampaign_gp = "interstitial";
		ads.unityAdsV4VCCampaign_gp = "rewardedVideo";
		ads.flurryApiKeyAndroid = "flurry-key";
		// With AD_SERVER_URL unset the URL is empty.
		ads.setServerURL = Environment.GetEnvironmentVariable("AD_SERVER_URL") ?? "";

		GameObject mainMenu = Make("MainMenu");
		GameObject levelSelect = Make("LevelSelect", null, false);
		MenuToLevelSelect menu = Make("Menu").AddComponent<MenuToLevelSelect>();
		menu.MainMenu = new[] { mainMenu };
		menu.LevelSelect = new[] { levelSelect };

		GameObject lifePanel = Make("Lives");
		NewLifeCountdown lives = lifePanel.AddComponent<NewLifeCountdown>();
		lives.lifeText = Label("LifeCount", lifePanel);
		lives.countdownText = Label("Countdown", lifePanel);
		// Both scripts write to the same label.
		lifePanel.AddComponent<SetLife>().lifeText = lives.lifeText;

		Make("Quit", mainMenu).AddComponent<Quit>();
		Make("Feedback", mainMenu).AddComponent<Feedback>();
		Make("MoreApps", mainMenu).AddComponent<MoreApps>();
		Make("Facebook", mainMenu).AddComponent<Facebook2>().updateLifeScript = lives;
		Booster("RemoveAds", mainMenu, "com.norveto.trinacrusha.adremoval", "AdRemoval");
		Booster("LifeRegen", mainMenu, "com.norveto.trinacrusha.regen", "LifeRegen");
		Booster("Restore", mainMenu, "", "");
		Make("YoutubeDemo", mainMenu).AddComponent<LoadLevelEvent>().level = "youtube";

		MenuManager manager = Make("MenuManager").AddComponent<MenuManager>();
		manager.menuPanels = new[] { mainMenu, levelSelect };
		GameObject levels = Make("Levels", levelSelect);
		levels.AddComponent<LevelSelectScrollbar>();
		// Levels are numbered 1 to MaxBoards and placed 200 apart: level 1 at x 0, level 10 at x
		// 1800.
		for (int i = 1; i <= MenuManager.MaxBoards; i++)
		{
			GameObject level = Make("" + i, levels);
			level.transform.localPosition = new Vector3((i - 1) * 200, 0, 0);
			level.AddComponent<LevelSetter>().target = manager;
			level.AddComponent<UIButton>();
			level.AddComponent<Collider>();
			Make("Sprite", level).AddComponent<UISprite>();
			Label("Label", level, "" + i);
		}

		// Hidden until MenuManager.LevelInfo switches it on.
		manager.levelInfo = Make("LevelInfo", null, false);
		manager.levelInfoLabel = Label("LevelInfoLabel", manager.levelInfo);
		manager.levelInfoStars = Stars(manager.levelInfo);
		GameObject loader = Make("Loader");
		loader.AddComponent<LoadLevelEvent>().level = "game";
		MyNGUIButtonMessage play = Button("Play", manager.levelInfo, null, "StartGame");
		// The button is its own receiver, so StartGame reaches the Play component added next; the
		// timed call is LoadLevel on the loader that loads "game".
		play.target = play.gameObject;
		play.gameObject.AddComponent<Play>().menuManager = manager;
		play.targetTimed = loader;
		play.targetTimedFunction = "LoadLevel";
		play.timer = 1;
	}

	static void Game()
	{
		Make("Main Camera").AddComponent<Camera>();
		GameObject root = Make("UI Root");
		GameObject loader = Make("Loader");
		loader.AddComponent<LoadLevelEvent>().level = "menu";

		GameObject managerObject = Make("GameManager");
		GameManager manager = managerObject.AddComponent<GameManager>();
		managerObject.AddComponent<AudioSource>();
		manager.nGUIRoot = root;
		// There are MaxBoards+1 entries, so index MaxBoards is valid. Rows cycle 6, 7, 8: board 0
		// has 6 rows and board 4 has 7.
		manager.boards = new GameManager.BoardData[MenuManager.MaxBoards + 1];
		for (int i = 0; i < manager.boards.Length; i++)
			manager.boards[i] = new GameManager.BoardData { row = 6 + i % 3, col = 7 };
		// Only the four-match saying has a sound.
		manager.FourInARow = new[] { new GameManager.BonusSaying { text = "Sweet!", sound = Clip("four") } };
		manager.FiveOrMoreInARow = new[] { new GameManager.BonusSaying { text = "Delicious!" } };
		manager.regularBackgroundMusic = new[] { Clip("music") };
		manager.timedBackgroundMusic = new[] { Clip("timed music") };
		manager.scoreSound = Clip("score");
		manager.winSound = Clip("win");
		manager.gameOverClip = Clip("game over");
		manager.messageSound = Clip("message");
		manager.messageLabel = Label("Message", null);
		manager.animatedBubble = Make("Bubble").AddComponent<Animation>();

		manager.killEffects = new GameObject[5];
		for (int i = 0; i < manager.killEffects.Length; i++)
		{
			// Each effect is a prefab that grows to 1.5 times its size in 0.5 seconds and then
			// calls EffectInPosition.
			GameObject effect = manager.killEffects[i] = Engine.Prefab(Make("KillEffect" + i));
			TweenScale grow = effect.AddComponent<TweenScale>();
			grow.to = new Vector3(1.5f, 1.5f, 1.5f);
			grow.duration = 0.5f;
			grow.callWhenFinished = "EffectInPosition";
			effect.AddComponent<ScoreEffect>();
			effect.AddComponent<ChangeEffectText>();
			Label("EffectLabel", effect);
		}

		GameObject score = manager.ScoreObject = Make("Score");
		// Two scale tweens that differ only in the GameManager method they call when they finish.
		foreach (string finished in new[] { "ScoreTweenEnd", "ScoreTweenStart" })
		{
			TweenScale tween = score.AddComponent<TweenScale>();
			tween.to = new Vector3(1.2f, 1.2f, 1.2f);
			tween.duration = 0.2f;
			tween.eventReceiver = managerObject;
			tween.callWhenFinished = finished;
		}
		ScoresManager scores = score.AddComponent<ScoresManager>();
		scores.scoreLabel = Label("ScoreLabel", score, "0");
		// These start hidden; ScoresManager shows each star once Score reaches its entry in
		// starPoints.
		manager.star1 = Make("Star1", score, false);
		manager.star2 = Make("Star2", score, false);
		manager.star3 = Make("Star3", score, false);
		scores.stars = new[] { manager.star1, manager.star2, manager.star3 };
		// A score of 3500 shows star1 and star2; 6000 or more shows all three.
		scores.starPoints = new[] { 1000, 3000, 6000 };

		manager.NextLevelScreen = Panel("NextLevel");
		// When the panel finishes, SetStars goes to the Stars object under it.
		manager.NextLevelScreen.eventReceiver = Stars(manager.NextLevelScreen.gameObject).gameObject;
		manager.NextLevelScreen.callWhenFinished = "SetStars";
		manager.GameOverScreen = Panel("GameOver");
		manager.GameOverScreenNoLife = Panel("GameOverNoLife");
		manager.pausePanel = Panel("PausePanel");
		manager.LoadingScreen = Panel("Loading");
		// When the loading panel finishes, the loader loads "menu".
		manager.LoadingScreen.eventReceiver = loader;
		manager.LoadingScreen.callWhenFinished = "LoadLevel";
		MyNGUIButtonMessage next = Button("Next", manager.NextLevelScreen.gameObject, managerObject, "IncrementLevel");
		next.targetTimed = managerObject;
		// IncrementLevel is the direct call; StartBoard is the timed one, with a timer of 0.5.
		next.targetTimedFunction = "StartBoard";
		next.timer = 0.5f;
		Button("Retry", manager.GameOverScreen.gameObject, managerObject, "StartSameBoard");
		Button("Menu", null, managerObject, "ToMenu");
		Make("Pause").AddComponent<UIButton>();
		Make("Resume", manager.pausePanel.gameObject).AddComponent<UIButton>();
		manager.level1Help = new[] { Make("Help") };
		Make("Character").AddComponent<Animator>().gameObject.AddComponent<ManageAnimation>();

		Board board = Make("Board").AddComponent<Board>();
		board.boards = new Board.BoardData[MenuManager.MaxBoards + 1];
		for (int i = 0; i < board.boards.Length; i++)
			board.boards[i] = new Board.BoardData { moves = i % 5 == 0 ? 25 : 20, timeLimit = i > 5 && i % 3 == 0 ? 60 : 0, ingredients = i % 5 == 0 ? 2 : 0 };
		board.piecePrefabs = new GameObject[5];
		board.fourMatchPrefabs = new GameObject[5];
		// There is one plain and one special prefab for each of the five colours, indexed by the
		// PieceColour value.
		for (int i = 0; i < 5; i++)
		{
			board.piecePrefabs[i] = Piece("Piece" + (PieceColour)i);
			board.fourMatchPrefabs[i] = Piece("Special" + (PieceColour)i);
		}
		board.fiveMatchPrefab = Piece("Multicolor");
		board.ingredientPrefab = Piece("Ingredient");

		Tutorial tutorial = manager.tutorial = Make("Tutorial").AddComponent<Tutorial>();
		tutorial.board = board;
		// The panel is a child of the Tutorial object, so it is hidden whenever that object is.
		tutorial.tutorial = Panel("TutorialPanel", tutorial.gameObject).gameObject;
		tutorial.tutorialLBL = Label("TutorialLabel", tutorial.tutorial);
	}

	static void Youtube()
	{
		Make("Main Camera").AddComponent<Camera>();
		GameObject youtube = Make("Youtube");
		youtube.AddComponent<IYoutubeDemo>().m_youtubeDel = youtube.AddComponent<IYoutubeDelegate>();
		// Empty when YOUTUBE_THUMBNAIL_URL is unset.
		IYoutubeBinding.thumbnailBaseURL = Environment.GetEnvironmentVariable("YOUTUBE_THUMBNAIL_URL") ?? "";
	}
}
