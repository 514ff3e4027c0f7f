/*
 * Builds in code, for each of the four scene indices, the objects and components the game reads,
 * and fills in their fields. Register pairs each index with one builder; each builder creates
 * objects through Make and small helpers that add a sprite, label, localised label, button or
 * level tile. Later builders look up what earlier ones made: BuildMenusAndGame reads the level
 * sequences from the ObjectCache built for scene 2, so that scene's objects must exist first. The
 * static payMethod is copied only when scene 1 is built, so it must be set before then, as Program
 * does from --pay.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's part of the scenes: builds, in code, the objects the game's four scenes would hold, with the fields the
/// game reads. Scene 0 is the preloader, 1 the objects kept through loads, 2 the object cache and the packs, 3 the
/// menus, the board, the game's controls, sounds and transitions.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Equals the product identifier Pack gives the pack named welcome, so the controller's default
	/// sequence and the bundle's trigger both name that pack.
	/// </summary>
	public const string Welcome = "com.nordalia.puzzleretreat.welcome";
	/// <summary>
	/// Layer number for the HUD: GameHud puts its camera object on layer 5 and gives the camera the
	/// mask 1 &lt;&lt; 5 = 32, which selects only that layer, while the board and title cameras use
	/// mask 1, which selects only layer 0.
	/// </summary>
	const int UI = 5;

	/// <summary>The billing SDK the scene sets on ChinaMarketManager, as each China-market build's scene does.</summary>
	public static ChinaPayMethod payMethod = ChinaPayMethod.egame;

	/// <summary>
	/// Pairs each scene index, 0 to 3, with the builder that creates that scene's objects.
	/// </summary>
	public static void Register()
	{
		Host.RegisterScene(0, BuildPreloader);
		Host.RegisterScene(1, BuildKeptObjects);
		Host.RegisterScene(2, BuildObjectCache);
		Host.RegisterScene(3, BuildMenusAndGame);
	}

	/// <summary>
	/// With a parent, the new object becomes its child and copies the parent's layer at this moment
	/// only, so a later layer change reaches only children made after it. The position is set after
	/// parenting, so x and y are local to the parent; z is always 0.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.layer = parent.layer;
		}
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	static GameObject Prefab(string name)
	{
		return Host.Prefab(name);
	}

	/// <summary>
	/// The text defaults to empty; Session's Show lists only labels with non-empty text, so a label
	/// the game never fills stays out of its listing.
	/// </summary>
	static UILabel Label(GameObject parent, string name, string text = "")
	{
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Returns the UILabel found on the object once LocalisedLabel is added; GetComponent gives
	/// null if none is there, and callers such as TitleScreen use the result straight away.
	/// </summary>
	static UILabel LocalisedLabel(GameObject parent, string name, string key)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<LocalisedLabel>().key = key;
		return go.GetComponent<UILabel>();
	}

	/// <summary>
	/// An alpha of 0 makes a sprite that Session's Show and Sprites leave out, since they list only
	/// sprites with alpha above 0; overlays and markers start this way.
	/// </summary>
	static UISprite Sprite(GameObject parent, string name, float alpha = 1f)
	{
		UISprite sprite = Make(name, parent).AddComponent<UISprite>();
		sprite.alpha = alpha;
		return sprite;
	}

	/// <summary>A tappable NGUI button: a collider, the menu sounds and the pressed overlay.</summary>
	static GameObject Button(string name, GameObject parent, float x = 0f, float y = 0f, string key = null)
	{
		GameObject go = Make(name, parent, x, y);
		// The 80 by 80 collider is what makes the button tappable: Session's Find only returns an
		// object for tap when it has an enabled collider.
		go.AddComponent<Collider>().size = new Vector3(80f, 80f, 1f);
		go.AddComponent<MenuSoundsButton>();
		// The overlay starts fully transparent, so it is not listed until something raises its
		// alpha.
		go.AddComponent<OnClickFadeOverlay>().overlay = Sprite(go, "Overlay", 0f);
		if (key != null)
		{
			// The label child is named after the button plus Label, so Resume gets ResumeLabel.
			LocalisedLabel(go, name + "Label", key);
		}
		return go;
	}

	static AudioClip Clip(string name, float length = 0.5f)
	{
		// The clip carries only a name and a length, half a second unless given; no sample data is
		// set.
		return new AudioClip { name = name, length = length };
	}

	static T Find<T>() where T : Component
	{
		// Gives null when no object of type T is found, and the as cast also gives null instead of
		// throwing.
		return Object.FindObjectOfType(typeof(T)) as T;
	}

	static TextAsset Text(string path)
	{
		// The result is null when nothing at the path is a TextAsset; Pack and TitleScreen read
		// .text from it at once, so each level file and the shop file must be present.
		return Resources.Load(path) as TextAsset;
	}

	static void BuildPreloader()
	{
		GameObject go = Make("Preloader");
		Preloader preloader = go.AddComponent<Preloader>();
		preloader.loadingBar = Sprite(go, "LoadingBar");
		// The largest scale the loading bar is given, 400, for the preloader to scale against.
		preloader.loadingBarMaxScale = 400f;
	}

	static void BuildKeptObjects()
	{
		Make("UserResourceData").AddComponent<UserResourceData>();
		// Copies the current payMethod into the new manager; changing the static field afterwards
		// does not touch this copy.
		Make("ChinaMarketManager").AddComponent<ChinaMarketManager>().payMethod = payMethod;

		GameObject hint = Prefab("Hint");
		LevelHintDisplay display = hint.AddComponent<LevelHintDisplay>();
		display.boneSprite = Make("Arrow", hint).AddComponent<SmoothMoves.Sprite>();
		display.stepTextMesh = Make("Step", hint).AddComponent<TextMesh>();
		// Four text anchors, 20 units up, down, left and right of the hint, in that order.
		display.textPositions = new[] { Make("TextUp", hint, 0f, 20f).transform, Make("TextDown", hint, 0f, -20f).transform, Make("TextLeft", hint, -20f).transform, Make("TextRight", hint, 20f).transform };
		// Index 0 is the newest step's colour: Session's Show prints a hint as newest when its
		// arrow colour equals colorsOfHistory[0], and as past otherwise, such as the
		// half-transparent white at index 1.
		display.colorsOfHistory = new[] { Color.white, new Color(1f, 1f, 1f, 0.5f) };
		// Scales pair with colorsOfHistory by index: full size for the newest step, 0.8 for the
		// one before.
		display.scalesOfHistory = new[] { Vector3.one, new Vector3(0.8f, 0.8f, 1f) };
		Make("LevelHintsManager").AddComponent<LevelHintsManager>().hintPrefab = hint;
	}

	static void BuildObjectCache()
	{
		GameObject cacheObject = Make("Object Cache");
		ObjectCache cache = cacheObject.AddComponent<ObjectCache>();

		GameObject tile = Prefab("Tile");
		tile.AddComponent<CellDisplay>();
		MarkCellAsUsed marker = tile.AddComponent<MarkCellAsUsed>();
		// Both markers start transparent; Session's CellText prints a cell as x only when the
		// negative marker's alpha is above 0.
		marker.positiveMarker = Sprite(tile, "PositiveMarker", 0f);
		marker.negativeMarker = Sprite(tile, "NegativeMarker", 0f);

		GameObject dispenserObject = Prefab("Dispenser");
		Dispenser dispenser = dispenserObject.AddComponent<Dispenser>();
		dispenserObject.AddComponent<StackFeedback>().stack = Make("Stack", dispenserObject).transform;
		GameObject negative = Make("NegativeSound", dispenserObject);
		dispenser.negativeSound = negative.AddComponent<PlaySound>();
		// Reads back an AudioSource on the object after PlaySound is added; setting the clip needs
		// one to be there.
		negative.GetComponent<AudioSource>().clip = Clip("negative");

		GameObject block = Prefab("Block");
		block.AddComponent<SoilDispensed>();

		// Counts per cell object type: 30 empty cells, 6 dispensers and 30 dispensed blocks.
		cache.targets = new[]
		{
			new ObjectCacheTargets { forType = CellObjectType.EmptyCell, count = 30 },
			new ObjectCacheTargets { forType = CellObjectType.FireWallDispenser, count = 6 },
			new ObjectCacheTargets { forType = CellObjectType.SoilDispensed, count = 30 },
		};
		// Prefabs are listed in the same order as the targets above: tile, dispenser, block.
		cache.prefabs = new[] { tile, dispenserObject, block };

		GameObject sequencesObject = Make("Level Sequences", cacheObject);
		MenuLevelSequences sequences = sequencesObject.AddComponent<MenuLevelSequences>();
		// The welcome pack starts free and unlocked; the other three are paid and unlock in order.
		LevelSequence[] packs =
		{
			Pack(sequencesObject, "welcome", LevelSequence.IAP_STATE.FREE_UNLOCKED),
			Pack(sequencesObject, "naturewalk", LevelSequence.IAP_STATE.PAID_LOCKED_INORDER),
			Pack(sequencesObject, "pack1", LevelSequence.IAP_STATE.PAID_LOCKED_INORDER),
			Pack(sequencesObject, "pack2", LevelSequence.IAP_STATE.PAID_LOCKED_INORDER),
		};
		// One array object is shared by all three platform fields, so editing an element through
		// any of them changes the others.
		sequences.androidLevelSequences = sequences.iPhoneLevelSequences = sequences.windowsPhoneEightLevelSequences = packs;
		// Empty arrays rather than null, so code reading these lists finds no entries.
		sequences.activeBuyAllProductIds = new string[0];
		sequences.platformsNotSupportingBuyAllProductIdentifiers = new RuntimePlatform[0];
		cache.menuLevelSequences = sequences;

		Make("_SmoothMoves_Manager");
	}

	static LevelSequence Pack(GameObject parent, string shortName, LevelSequence.IAP_STATE state)
	{
		// For shortName pack1 the product identifier ends in .pack1 and the level file is loaded
		// from levels/pack1. The board data is parsed once here from that file's text, and Android
		// and iPhone get the same IAP state.
		LevelSequence sequence = Make(shortName, parent).AddComponent<LevelSequence>();
		sequence.productIdentifier = "com.nordalia.puzzleretreat." + shortName;
		sequence.csvSequenceFile = Text("levels/" + shortName);
		sequence.boardData = SavedBoardData.ReadSequence(sequence.csvSequenceFile.text);
		sequence.iapStateAndroid = sequence.iapStateIPhone = state;
		return sequence;
	}

	static void BuildMenusAndGame()
	{
		// Requires the ObjectCache from scene 2; if none exists Find returns null and reading
		// menuLevelSequences throws.
		MenuLevelSequences sequences = Find<ObjectCache>().menuLevelSequences;
		TextAsset shopConfig = Text("shop");

		LevelSequenceColors colors = Make("Colors").AddComponent<LevelSequenceColors>();
		var sequenceColors = new List<LevelSequenceColors.SequenceColor>();
		// Four colours, one for each pack; each sequence takes the colour at its own index for
		// both banner and badge.
		Color[] badges = { new Color(0.3f, 0.7f, 0.3f), new Color(0.2f, 0.5f, 0.9f), new Color(0.9f, 0.5f, 0.2f), new Color(0.7f, 0.3f, 0.8f) };
		// The loop indexes badges with the sequence index, so it relies on there being no more
		// than four level sequences.
		for (int i = 0; i < sequences.levelSequences.Length; i++)
		{
			sequenceColors.Add(new LevelSequenceColors.SequenceColor { sequence = sequences.levelSequences[i], titleColor = Color.white, fontColor = Color.black, bannerColor = badges[i], badgeColor = badges[i] });
		}
		colors.sequenceColors = sequenceColors.ToArray();

		Make("Fonts").AddComponent<FontReferences>().fontReferences = new[] { Make("Font").AddComponent<UIFont>() };
		GameObject controller = Make("LevelSequenceController");
		controller.AddComponent<LevelSequenceController>().menuLevelSequences = sequences;
		// A second LevelSequence on the controller object, named with the welcome identifier and
		// filled from the first level sequence.
		LevelSequence defaultSequence = controller.AddComponent<LevelSequence>();
		defaultSequence.productIdentifier = Welcome;
		defaultSequence.CloneSequence(sequences.levelSequences[0]);
		Make("ResetGameProgress").AddComponent<ResetGameProgress>().menuLevelSequences = sequences;
		BuildBoard();
		BuildSounds();

		GameObject bannerObject = Make("Banner");
		TitleBanner banner = bannerObject.AddComponent<TitleBanner>();
		banner.titleLabel = Label(bannerObject, "BannerTitle");
		banner.numberLabel = Label(bannerObject, "BannerNumber");
		banner.barSprite = Sprite(bannerObject, "BannerBar");

		GameObject menus = Make("Menus");
		MenuManager manager = menus.AddComponent<MenuManager>();
		manager.banner = banner;
		manager.titleScreenPrefab = TitleScreen(sequences);
		manager.levelPacksPrefab = LevelPacksScreen(sequences, colors, shopConfig);
		manager.levelSelectPrefab = MenuScreen("LevelSelect", MenuObject.Type.LevelSelect, colors);
		manager.shopPrefab = ShopScreen(shopConfig);
		// The level-select tile gets its LevelSelectButton from Tile first, then the frozen
		// overlay, a collider with no size set, and the menu sounds.
		GameObject tilePrefab = Prefab("LevelTile");
		manager.levelSelectButtonPrefab = Tile(tilePrefab, colors);
		UpdateLevelSelectFrozenOverlay frozen = tilePrefab.AddComponent<UpdateLevelSelectFrozenOverlay>();
		frozen.overlayGO = Sprite(tilePrefab, "FrozenOverlay").gameObject;
		tilePrefab.AddComponent<Collider>();
		tilePrefab.AddComponent<MenuSoundsButton>();

		GameObject menuTransitionObject = Make("MenuTransition");
		MenuTransition menuTransition = menuTransitionObject.AddComponent<MenuTransition>();
		GameObject menuCamera = Make("MenuTransitionCamera", menuTransitionObject);
		// The transition camera object starts inactive, and the loading tile and label are made
		// under it.
		menuCamera.SetActive(false);
		menuTransition.menuTransitionCamera = menuCamera.AddComponent<UICamera>();
		menuTransition.button = Tile(Make("LoadingLevel", menuCamera), colors);
		LocalisedLabel(menuCamera, "LoadingLabel", "{Loading}");
		menuTransition.fadeInAndOut = menuTransitionObject.AddComponent<Animation>();
		manager.menuTransition = menuTransition;

		GameObject transitionObject = Make("LevelTransition");
		LevelTransition transition = transitionObject.AddComponent<LevelTransition>();
		GameObject transitionCamera = Make("LevelTransitionCamera", transitionObject);
		// Starts inactive like the menu transition's camera; the from and to tiles, star and badge
		// all sit under it.
		transitionCamera.SetActive(false);
		transition.levelTransitionCamera = transitionCamera.AddComponent<UICamera>();
		transition.fromButton = Tile(Make("FromLevel", transitionCamera), colors);
		transition.toButton = Tile(Make("ToLevel", transitionCamera), colors);
		transition.celebrationStar = Sprite(transitionCamera, "Star");
		transition.fadeInAndOut = transitionObject.AddComponent<Animation>();
		// The component sits on the transition object, but the sprite it controls is under the
		// camera.
		transitionObject.AddComponent<HideIfCurrentLevelCompleted>().sprite = Sprite(transitionCamera, "NewLevelBadge");
		GameObject particles = Make("StarParticles", transitionCamera);
		// The particles start playing when built; the second component is given one second before
		// it removes them.
		particles.AddComponent<ParticleSystem>().Play();
		particles.AddComponent<KillParticlesAfterTime>().killAfterSeconds = 1f;
		Make("TransitionsManager").AddComponent<TransitionsManager>().levelTransition = transition;

		manager.gameHud = GameHud(shopConfig);
		BuildPopups(shopConfig);

		GameObject textHintsObject = Make("TextHints");
		TextHints textHints = textHintsObject.AddComponent<TextHints>();
		textHints.text = Label(textHintsObject, "TextHint");
		// The only widget listed is the hint's text label.
		textHints.widgets = new UIWidget[] { textHints.text };
		textHints.colorBank = new[] { new Color(1f, 0.9f, 0.6f), new Color(0.6f, 0.9f, 1f) };
		textHints.menuLevelSequences = sequences;
		// Chained assignments share one empty array between two fields, here and for positions and
		// scales below.
		textHints.spriteTextHintIndices = textHints.spriteZDepth = new int[0];
		textHints.spriteNames = new string[0];
		textHints.spritePositions = textHints.spriteScales = new Vector3[0];
		textHints.spriteRotation = new float[0];
		textHints.hintAnchor = new UIAnchor[0];
		textHints.sprite = Sprite(textHintsObject, "TextHintPicture");
		textHints.atlas = Make("Atlas").AddComponent<UIAtlas>();
		textHints.parentAnchor = textHintsObject.AddComponent<UIAnchor>();

		GameObject mute = Make("MuteButton");
		MuteButton muteButton = mute.AddComponent<MuteButton>();
		muteButton.muted = Sprite(mute, "Muted").gameObject;
		muteButton.unmuted = Sprite(mute, "Unmuted").gameObject;
		OnClickFadeMuteButtonOverlay muteOverlay = mute.AddComponent<OnClickFadeMuteButtonOverlay>();
		muteOverlay.muteButton = muteButton;
		muteOverlay.onOverlay = Sprite(mute, "OnOverlay", 0f);
		muteOverlay.offOverlay = Sprite(mute, "OffOverlay", 0f);
		// The overlay in use starts as the on overlay; both overlays begin transparent.
		muteOverlay.overlay = muteOverlay.onOverlay;
		mute.AddComponent<MenuSoundsButton>();
		EnableMuteButtonOnScreenChange muteSwitch = mute.AddComponent<EnableMuteButtonOnScreenChange>();
		// The collider is added to the mute object and handed to the switch, which decides on
		// which screens it is enabled.
		muteSwitch.muteButtonCollider = mute.AddComponent<Collider>();
		muteSwitch.screensToEnableOn = new[] { MenuManager.Screens.TitleScreen, MenuManager.Screens.LevelPacks, MenuManager.Screens.LevelSelect };
	}

	static void BuildBoard()
	{
		GameObject boardObject = Make("Board");
		boardObject.AddComponent<Board>();
		boardObject.AddComponent<LevelProgressMonitor>();
		boardObject.AddComponent<SwipeToActivateDispenserMultiSpeed>();
		// The level builder is made as a child of the board object.
		Make("LevelBuilder", boardObject).AddComponent<LevelBuilder>();
		Make("CellBackgrounds").AddComponent<CellBackgrounds>().tilePrefab = Prefab("Background");

		GameObject builder = Make("GameBuilder");
		GameObject gameCamera = Make("Game Camera", builder);
		gameCamera.tag = "MainCamera";
		gameCamera.transform.position = new Vector3(0f, 0f, -10f);
		gameCamera.SetActive(false);
		// Mask 1 selects only layer 0, the layer the board and the undo control are made on; the
		// camera object starts inactive at z = -10.
		gameCamera.AddComponent<Camera>().cullingMask = 1;
		// Hands the builder the Camera just added above.
		builder.AddComponent<GameBuilder>().gameCam = gameCamera.GetComponent<Camera>();

		Make("RestartController").AddComponent<RestartController>();
		GameObject feedback = Make("SwipeFeedback");
		feedback.AddComponent<SwipeFeedback>().feedbackAnim = feedback.AddComponent<SmoothMoves.BoneAnimation>();

		GameObject handyHint = Make("HandyHint");
		handyHint.tag = "HandyHint";
		HandyHint hint = handyHint.AddComponent<HandyHint>();
		hint.hand = Sprite(handyHint, "Hand").gameObject;
		// The hand starts hidden; Session's Show prints the hand line only while it is active in
		// the hierarchy.
		hint.hand.SetActive(false);
	}

	static void BuildSounds()
	{
		GameObject sounds = Make("MenuSounds");
		MenuSounds menuSounds = sounds.AddComponent<MenuSounds>();
		menuSounds.press = Clip("press");
		menuSounds.release = Clip("release");
		menuSounds.click = Clip("click");

		GameObject music = Make("Music");
		MusicQueue queue = music.AddComponent<MusicQueue>();
		// The intro clip is 20 seconds long, matching introMusicClipLength below; the 60-second
		// loop is the clip queued after it.
		music.GetComponent<AudioSource>().clip = Clip("music intro", 20f);
		queue.musicToQueue = Clip("music loop", 60f);
		queue.introMusicClipLength = 20f;

		PackSounds packSounds = Make("PackMusic").AddComponent<PackSounds>();
		// Short names and clips pair by index and use the same four names as the packs built for
		// scene 2.
		packSounds.packShortNameIdentifiers = new[] { "welcome", "naturewalk", "pack1", "pack2" };
		packSounds.audioClips = new[] { Clip("welcome music"), Clip("naturewalk music"), Clip("pack1 music"), Clip("pack2 music") };
	}

	static GameObject TitleScreen(MenuLevelSequences sequences)
	{
		GameObject screen = Prefab("TitleScreen");
		screen.AddComponent<MenuObject>().type = MenuObject.Type.TitleScreen;
		UILabel title = LocalisedLabel(screen, "Title", "{GameTitle}");
		// The title sits 320 units up, the resume button 300 down, and the two link buttons 400
		// down.
		title.transform.localPosition = new Vector3(0f, 320f, 0f);
		LanguageSpecificLabelTransform titleLayout = title.gameObject.AddComponent<LanguageSpecificLabelTransform>();
		// Languages, scales and positions pair by index: both Chinese entries shrink the title to
		// 0.8 and move it 20 down; other languages use the unknown scale of 1.
		titleLayout.languages = new[] { SystemLanguage.ChineseSimplified, SystemLanguage.Chinese };
		titleLayout.scale = new[] { new Vector3(0.8f, 0.8f, 1f), new Vector3(0.8f, 0.8f, 1f) };
		titleLayout.pos = new[] { new Vector3(0f, -20f, 0f), new Vector3(0f, -20f, 0f) };
		titleLayout.unknownScale = Vector3.one;

		GameObject resume = Button("Resume", screen, 0f, -300f, "{Resume}");
		resume.AddComponent<ResumeButton>().menuLevelSequences = sequences;
		// This UIButton is the one listed in buttonsToDisable below.
		UIButton resumeButton = resume.AddComponent<UIButton>();

		GameObject facebook = Button("FacebookButton", screen, -100f, -400f);
		facebook.AddComponent<OpenFacebookLinkButton>();
		facebook.AddComponent<OnlyHideIfChinese>();
		GameObject moreGames = Button("MoreGamesButton", screen, 100f, -400f);
		moreGames.AddComponent<OpenMoreGamesLinkButton>();
		moreGames.AddComponent<OnlyHideIfChinese>();
		DestroyMoreGamesButtonOnPlatforms platforms = moreGames.AddComponent<DestroyMoreGamesButtonOnPlatforms>();
		// Platforms to act on, and neighbours paired by index with a local x: facebook with 0.
		platforms.platforms = new[] { RuntimePlatform.IPhonePlayer };
		platforms.neighbours = new[] { facebook };
		platforms.neighbourLocalXPositionsToSetOnDestroy = new[] { 0f };
		Button("EgameMoreGames", screen, 0f, -400f).AddComponent<ChinaMarketShowMoreGame>();
		Sprite(screen, "ChinaLogo").gameObject.AddComponent<OnlyShowIfChinese>();
		Make("About", screen).AddComponent<LocalisedAboutTextLabel>().key = "{AboutText}";

		GameObject cloud = Sprite(screen, "Cloud").gameObject;
		HoverSpriteAnim hover = cloud.AddComponent<HoverSpriteAnim>();
		// The cloud moves between x = -50 and x = 50 at y = 250, starting at the left end with the
		// right end as its first target.
		hover.minPos = hover.startPos = new Vector3(-50f, 250f, 0f);
		hover.maxPos = hover.targetPos = new Vector3(50f, 250f, 0f);
		Sprite(screen, "Motif").gameObject.AddComponent<DestroyOnAwakeOnUnsupportedScreenRatios>();
		Sprite(screen, "Sparkle").gameObject.AddComponent<DestroyAfterTime>().time = 3f;

		TitleScreenGameBuilder builder = screen.AddComponent<TitleScreenGameBuilder>();
		// Takes the first board from the title level file.
		builder.titleScreenBoardData = SavedBoardData.ReadSequence(Text("levels/title").text)[0];
		GameObject letter = Prefab("TitleLetter");
		TitleStartDispensed dispensed = letter.AddComponent<TitleStartDispensed>();
		dispensed.label = Label(letter, "Letter");
		dispensed.panelToFixScaleOn = Make("LetterPanel", letter).AddComponent<UIPanel>();
		builder.titleStartDispensedPrefab = dispensed;
		GameObject camera = Prefab("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0f, 0f, -10f);
		builder.mainCameraPrefab = camera.AddComponent<Camera>();
		builder.mainCameraPrefab.cullingMask = 1;
		// The resume widget to fade is the label that Button made from the {Resume} key.
		builder.widgetsToFadeOut = new UIWidget[] { title, resume.GetComponentInChildren<UILabel>() };
		builder.buttonsToDisable = new[] { resumeButton };
		builder.motifs = new GameObject[0];
		return screen;
	}

	static GameObject LevelPacksScreen(MenuLevelSequences sequences, LevelSequenceColors colors, TextAsset shopConfig)
	{
		GameObject screen = MenuScreen("LevelPacks", MenuObject.Type.LevelPacks, colors);
		// Finds the UITable that MenuScreen made under Panel and uses its object as the container
		// for the pack buttons.
		GameObject container = screen.GetComponentInChildren<UITable>().gameObject;
		Button("ShopButton", screen, 200f, 400f, "{Shop}").AddComponent<GotoShopButton>();

		LevelPacksScreen packs = screen.AddComponent<LevelPacksScreen>();
		packs.levelPackButtonPrefab = PackButton(sequences);
		packs.unlockAllButtonPrefab = UnlockAllButton();
		packs.levelPackButtonContainer = container;
		packs.menuLevelSequences = sequences;
		packs.railsPrefab = Prefab("Rail");
		packs.packTickPrefab = Prefab("Tick").AddComponent<UISprite>();
		packs.purchasedOverlayPrefab = Prefab("Purchased").AddComponent<UISprite>();
		packs.unpurchasedOverlayPrefab = Prefab("Locked").AddComponent<UISprite>();
		packs.seqColors = colors;
		packs.shopItemConfigTxt = shopConfig;

		GameObject bundle = Prefab("ValueBundle");
		BundleDisplayButton bundleButton = bundle.AddComponent<BundleDisplayButton>();
		// The bundle's trigger pack is the welcome pack, through the shared Welcome identifier.
		bundleButton.skuIdentifier = "com.nordalia.puzzleretreat.valuebundle1";
		bundleButton.triggerLevelSequenceId = Welcome;
		bundleButton.firstAppearParticles = bundle.AddComponent<ParticleSystem>();
		bundleButton.levelPackContainer = Make("BundlePacks", bundle);
		bundleButton.nameLabel = Label(bundle, "BundleName");
		bundleButton.priceLabel = Label(bundle, "BundlePrice");
		bundleButton.timeLeftLabel = Label(bundle, "BundleTimeLeft");
		// Three connector sprites on the bundle.
		bundleButton.connectors = new[] { Sprite(bundle, "Connector1"), Sprite(bundle, "Connector2"), Sprite(bundle, "Connector3") };
		screen.AddComponent<BundleDisplaySystem>().bundleDisplayButtonPrefabs = new[] { bundleButton };
		return screen;
	}

	static MenuButtonLevelPack PackButton(MenuLevelSequences sequences)
	{
		GameObject button = Prefab("PackButton");
		button.AddComponent<Collider>();
		button.AddComponent<MenuSoundsButton>();
		OnClickFadeOverlay overlay = button.AddComponent<OnClickFadeOverlay>();
		overlay.overlay = Sprite(button, "Overlay", 0f);
		MenuButtonLevelPack pack = button.AddComponent<MenuButtonLevelPack>();
		pack.nameLabel = Label(button, "PackName");
		pack.descriptionLabel = Label(button, "PackDescription");

		GameObject icons = Make("Icons", button);
		pack.levelSequenceButton = icons.AddComponent<LevelSequenceButton>();
		GameObject iconBuilder = Make("IconBuilder", icons);
		LevelIcon icon = Make("LevelIcon", iconBuilder).AddComponent<LevelIcon>();
		icon.completedSprite = Sprite(icon.gameObject, "Completed");
		icon.incompletedSprite = Sprite(icon.gameObject, "Incompleted");
		// The template's sprites start hidden, so its copies' leftover sprites do too; the builder shows one of each pair.
		icon.completedSprite.enabled = icon.incompletedSprite.enabled = false;
		iconBuilder.AddComponent<LevelIconBuilder>().levelIcon = icon;
		GameObject mesh = Make("IconsMesh", button);
		mesh.AddComponent<Renderer>();
		pack.iconsMesh = mesh.AddComponent<LevelPackIconsMesh>();

		UpdateLevelPackFrozenLock frozen = button.AddComponent<UpdateLevelPackFrozenLock>();
		// The lock keeps references to this button's pack component and its fade overlay, both of
		// which must be made before.
		frozen.mblp = pack;
		frozen.ocfo = overlay;
		frozen.lockGO = Sprite(button, "FrozenLock").gameObject;
		// The thaw animation sits on the lock sprite's object.
		frozen.thawAnimation = frozen.lockGO.AddComponent<Animation>();
		return pack;
	}

	static UnlockAllButton UnlockAllButton()
	{
		GameObject button = Prefab("UnlockAll");
		button.AddComponent<Collider>();
		UnlockAllButton unlockAll = button.AddComponent<UnlockAllButton>();
		unlockAll.title = LocalisedLabel(button, "UnlockAllTitle", "{UnlockAll}");
		unlockAll.price = Label(button, "UnlockAllPrice");
		unlockAll.unavailableDescription = Label(button, "UnlockAllUnavailable");
		// The price ribbon is a sliced sprite, made under its own Ribbon object.
		unlockAll.availablePriceRibbon = Make("Ribbon", button).AddComponent<UISlicedSprite>();
		return unlockAll;
	}

	/// <summary>A menu screen with the banner and a draggable panel whose table holds the screen's buttons.</summary>
	static GameObject MenuScreen(string name, MenuObject.Type type, LevelSequenceColors colors)
	{
		GameObject screen = Prefab(name);
		MenuObject menu = screen.AddComponent<MenuObject>();
		menu.type = type;
		// Menu screens built here ask for the banner; ShopScreen passes null for the colours.
		menu.requiresBanner = true;
		menu.sequenceColors = colors;
		GameObject panel = Make("Panel", screen);
		panel.AddComponent<UIDraggablePanel>();
		// The table's object is what LevelPacksScreen and ShopScreen fetch back through
		// GetComponentInChildren.
		Make("Container", panel).AddComponent<UITable>();
		return screen;
	}

	/// <summary>A level tile on the object given.</summary>
	static LevelSelectButton Tile(GameObject tile, LevelSequenceColors colors)
	{
		LevelSelectButton button = tile.AddComponent<LevelSelectButton>();
		button.sequenceColors = colors;
		button.background = Sprite(tile, "Background");
		button.icon = Make("Thumbnail", tile).AddComponent<UITexture>();
		button.completedIndicator = Sprite(tile, "CompletedIndicator");
		button.sash = Sprite(tile, "Sash");
		button.outline = Sprite(tile, "Outline");
		// The outline starts disabled, so Session lists the tile's sprites without it.
		button.outline.enabled = false;
		button.lockSprite = Sprite(tile, "LockSprite");
		GameObject sash = Make("SashContent", tile);
		// Centres the sash's children, the number label and the difficulty sprite made under it
		// next.
		button.sashContent = sash.AddComponent<CenterChildrenAroundPoint>();
		button.label = Label(sash, "Number");
		button.difficulty = Sprite(sash, "Difficulty");
		return button;
	}

	static GameObject ShopScreen(TextAsset shopConfig)
	{
		GameObject screen = MenuScreen("Shop", MenuObject.Type.Shop, null);
		// As in LevelPacksScreen, the container is the table MenuScreen made.
		GameObject container = screen.GetComponentInChildren<UITable>().gameObject;

		GameObject item = Prefab("ShopItem");
		item.AddComponent<Collider>();
		item.AddComponent<MenuSoundsButton>();
		MenuButtonShopItem shopItem = item.AddComponent<MenuButtonShopItem>();
		shopItem.nameLabel = Label(item, "ItemName");
		shopItem.priceLabel = Label(item, "ItemPrice");

		ShopScreen shop = screen.AddComponent<ShopScreen>();
		shop.shopItemConfigTxt = shopConfig;
		shop.shopItemButtonPrefab = shopItem;
		shop.levelPackButtonContainer = container;
		shop.railsPrefab = Prefab("Rail");

		GameObject info = Make("Info", screen, 0f, -300f);
		FollowManager follow = info.AddComponent<FollowManager>();
		follow.firstLabel = LocalisedLabel(info, "InfoTitle", "{ShopInfoTitle}");
		// Each line follows the one above: InfoLine after InfoTitle, InfoEgame after InfoLine.
		PutLabelAfterLabel line = Follow(LocalisedLabel(info, "InfoLine", "{ShopInfo}"), follow.firstLabel);
		PutLabelAfterLabel egameLine = Follow(LocalisedLabel(info, "InfoEgame", "{ShopInfoEgame}"), line.GetComponent<UILabel>());
		follow.labelsTopToBottom = new[] { line, egameLine };
		// Only the egame line is listed to be hidden when the pay method is not egame.
		follow.needHideLabelsInNotEgame = new[] { egameLine };
		return screen;
	}

	static PutLabelAfterLabel Follow(UILabel label, UILabel follow)
	{
		label.gameObject.AddComponent<PixelPerfectLabel>();
		PutLabelAfterLabel after = label.gameObject.AddComponent<PutLabelAfterLabel>();
		after.follow = follow;
		// Each following label gets an offset of -4 from the one it follows.
		after.offset = -4f;
		return after;
	}

	/// <summary>The game's controls: the undo control on the board, the rest seen by the HUD camera.</summary>
	static GameObject GameHud(TextAsset shopConfig)
	{
		GameObject hud = Make("Game HUD");
		// The undo control is made under the HUD root on layer 0, so the board camera sees it
		// rather than the HUD camera.
		GameObject undo = Make("Undo", hud, 0f, -420f);
		UndoController undoController = undo.AddComponent<UndoController>();
		GameObject undoSound = Make("UndoSound", undo);
		undoController.soundToPlayOnUndo = undoSound.AddComponent<PlaySound>();
		undoSound.GetComponent<AudioSource>().clip = Clip("undo");
		undoController.snapToLast = undo.AddComponent<SnapToLastActivatedDispenser>();
		UndoHitArea hitArea = undo.AddComponent<UndoHitArea>();
		// A LayerMask value of 1 selects only layer 0.
		hitArea.hitLayer = new LayerMask { value = 1 };
		hitArea.hitCollider = undo.AddComponent<Collider>();
		hitArea.hitCollider.size = new Vector3(50f, 50f, 1f);
		hitArea.undoController = undoController;
		hitArea.undoSprite = Make("UndoSprite", undo).AddComponent<SmoothMoves.Sprite>();

		GameObject ui = Make("HUD Camera", hud, 2000f, 0f);
		// The layer is set before any child is made, so every control Make builds under this
		// object takes layer 5, the only layer the HUD camera shows.
		ui.layer = UI;
		// Placed far to the right at x = 2000 and at z = -10, apart from the board.
		ui.transform.position = new Vector3(2000f, 0f, -10f);
		ui.AddComponent<Camera>().cullingMask = 1 << UI;

		GameObject slider = Make("RestartSlider", ui, 0f, -400f);
		SlideToRestartController slide = slider.AddComponent<SlideToRestartController>();
		slide.viewCamera = ui.GetComponent<Camera>();
		slide.mover = Make("SliderKnob", slider);
		// Knob and right end get 40 by 40 colliders; the left collider keeps whatever size it
		// starts with.
		slide.mover.AddComponent<Collider>().size = new Vector3(40f, 40f, 1f);
		slide.leftCollider = Make("SliderLeft", slider, -100f).AddComponent<Collider>();
		slide.rightCollider = Make("SliderRight", slider, 100f).AddComponent<Collider>();
		slide.rightCollider.size = new Vector3(40f, 40f, 1f);
		slide.anchorTopReleased = Make("TopReleased", slider, 0f, 30f).transform;
		slide.anchorBottomReleased = Make("BottomReleased", slider, 0f, -30f).transform;
		slide.anchorTopPressed = Make("TopPressed", slider, 0f, 70f).transform;
		slide.anchorBottomPressed = Make("BottomPressed", slider, 0f, -70f).transform;
		slide.anchorSliderLeft = Make("SliderStart", slider, -120f).transform;
		slide.anchorSliderRight = Make("SliderEnd", slider, 120f).transform;
		slide.backgroundSprite = Sprite(slider, "SliderBackground");
		slide.instructionsLabel = LocalisedLabel(slider, "SliderLabel", "{SlideToRestart}");

		Button("RestartButton", ui, -250f, 400f, "{Restart}").AddComponent<OnClickRestartBoard>();
		Button("HintButton", ui, -150f, 400f, "{Hint}").AddComponent<OnClickShowHint>();
		Button("SkipButton", ui, -50f, 400f, "{Skip}").AddComponent<OnClickSkipLevel>().shopItemConfigTxt = shopConfig;
		Button("BackButton", ui, 250f, 400f, "{Back}").AddComponent<GoBackToMenu>();
		Button("PuzzleLinkButton", ui, 150f, 400f).AddComponent<OpenPuzzleLinkButton>();
		Button("AddGold", ui, 50f, 300f, "{AddGold}").AddComponent<AddMoreGold>();
		// The gold label starts as 0; UpdateGoldAmount is given this same label to update.
		UILabel gold = Label(ui, "Gold", "0");
		gold.gameObject.AddComponent<UpdateGoldAmount>().label = gold;
		gold.gameObject.AddComponent<WaitAndFixLabel>();
		PutWidgetAfterWidget goldIcon = Sprite(ui, "GoldIcon").gameObject.AddComponent<PutWidgetAfterWidget>();
		goldIcon.follow = gold;
		goldIcon.isVertical = false;
		// The gold icon is placed after the gold label along the horizontal, once at start.
		goldIcon.doOnStart = true;

		GameObject help = Make("HelpPopup", ui);
		LocalisedLabel(help, "HelpText", "{Help}");
		Button("HelpButton", ui, 250f, 300f).AddComponent<RevealPopup>().popupContainer = help;
		// StartHidden on the HUD camera object targets the help popup, and the help button reveals
		// it.
		ui.AddComponent<StartHidden>().target = help;
		return hud;
	}

	static void BuildPopups(TextAsset shopConfig)
	{
		GameObject notice = Make("Notice");
		notice.AddComponent<OnEnableResizeUIPanel>();
		ShowNotice showNotice = notice.AddComponent<ShowNotice>();
		showNotice.noticePopup = Make("NoticePopup", notice);
		// Made inactive at once; the label and buttons added afterwards sit under an inactive
		// parent.
		showNotice.noticePopup.SetActive(false);
		showNotice.noticeLabel = Label(showNotice.noticePopup, "NoticeText");
		// Both notice buttons sit at the popup's centre; the first gets AddMoreGold and the second
		// OnClickSkipLevel below.
		showNotice.btnObject = new[] { Button("NoticeAddGold", showNotice.noticePopup, 0f, 0f, "{AddGold}"), Button("NoticeSkip", showNotice.noticePopup, 0f, 0f, "{Skip}") };
		showNotice.btnObject[0].AddComponent<AddMoreGold>();
		showNotice.btnObject[1].AddComponent<OnClickSkipLevel>().shopItemConfigTxt = shopConfig;

		GameObject passLevel = Make("PassLevelGold");
		ShowAddGoodOfPassLevel showGold = passLevel.AddComponent<ShowAddGoodOfPassLevel>();
		showGold.noticePopup = Make("GoldPopup", passLevel);
		showGold.noticePopup.SetActive(false);
		showGold.noticeLabel = Label(showGold.noticePopup, "GoldPopupText");

		GameObject incomplete = Make("IncompletePack");
		LevelPackIncompletePopup incompletePopup = incomplete.AddComponent<LevelPackIncompletePopup>();
		incompletePopup.incompletePopup = Make("IncompletePackPopup", incomplete);
		LocalisedLabel(incompletePopup.incompletePopup, "IncompletePackText", "{IncompletePack}");
		Button("IncompletePackClose", incompletePopup.incompletePopup, 0f, 0f, "{Close}").AddComponent<HidePopup>().popupContainer = incompletePopup.incompletePopup;
		// The incomplete-pack popup is hidden only after its text and close button are built; the
		// close button hides this same popup.
		incompletePopup.incompletePopup.SetActive(false);

		Make("BuySuccess").AddComponent<ShowBuyItemSuccess>();
	}
}
