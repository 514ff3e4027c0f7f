/*
 * Keeps one screen object alive at a time: Open destroys the previous one and instantiates the
 * next prefab under this object. Present then shows or hides the shared banner, starts hover
 * animations and records the screen through SetScreen, which toggles the game HUD and raises
 * screenChanged. The static members work through the single instance stored in Awake, so they need
 * Awake to have run. Preloader completion opens the title screen, finishing the title board leads
 * to the level packs, and LoadGame runs the transition steps in order before turning game input
 * on.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The menus' flow: one screen object at a time, instantiated from its prefab, the input switches, the loads
/// between the menus and the game, and the back key on the menus.
/// </summary>
public class MenuManager : MonoBehaviour
{
	public enum Screens
	{
		TitleScreen,
		LevelPacks,
		LevelSelect,
		Shop,
		Game
	}

	public static event System.Action screenChanged;
	public static event System.Action loadGameTransitionComplete;

	public GameObject titleScreenPrefab;
	public GameObject levelPacksPrefab;
	public GameObject levelSelectPrefab;
	public GameObject shopPrefab;
	public LevelSelectButton levelSelectButtonPrefab;
	public TitleBanner banner;
	public MenuTransition menuTransition;
	public GameObject gameHud;
	public float titleFadeTime = 0.5f;

	private static MenuManager instance;
	private GameObject screenObject;

	public static Screens CurrentScreen { get; private set; }
	public static bool MenuInputEnabled { get; private set; }
	public static bool GameInputEnabled { get; private set; }
	/// <summary>
	/// True only on the title screen, the one screen where OpenTitleScreen turns both menu and game
	/// input on.
	/// </summary>
	public static bool TitleScreenInputEnabled { get { return MenuInputEnabled && CurrentScreen == Screens.TitleScreen; } }
	public static bool AnyTouchesEnabled { get { return MenuInputEnabled || GameInputEnabled; } }

	public static void EnableMenuInput()
	{
		MenuInputEnabled = true;
	}

	public static void DisableMenuInput()
	{
		MenuInputEnabled = false;
	}

	public static void EnableGameInput()
	{
		GameInputEnabled = true;
	}

	public static void DisableGameInput()
	{
		GameInputEnabled = false;
	}

	private void Awake()
	{
		instance = this;
		CurrentScreen = Screens.TitleScreen;
		// Nothing responds to touches until loading completes and OpenTitleScreen enables both
		// inputs.
		MenuInputEnabled = GameInputEnabled = false;
		Preloader.loadingCompleted += OpenTitleScreen;
		LevelProgressMonitor.allDispensersActivated += TitleBoardCompleted;
	}

	private void OnDestroy()
	{
		Preloader.loadingCompleted -= OpenTitleScreen;
		LevelProgressMonitor.allDispensersActivated -= TitleBoardCompleted;
	}

	/// <summary>
	/// The title board is swiped, so both inputs are on.
	/// </summary>
	private void OpenTitleScreen()
	{
		Present(Screens.TitleScreen, Open(titleScreenPrefab));
		EnableMenuInput();
		EnableGameInput();
	}

	/// <summary>
	/// After TitleScreenGameBuilder's buttons fade, the title board goes and the level packs open.
	/// </summary>
	private void TitleBoardCompleted()
	{
		// The event also fires for boards finished outside the title, and this guard keeps those
		// from leaving the title.
		if (CurrentScreen == Screens.TitleScreen)
		{
			StartCoroutine(LeaveTitle());
		}
	}

	private IEnumerator LeaveTitle()
	{
		yield return new WaitForSeconds(titleFadeTime);
		// Destruct must run before LoadMenu, whose Open destroys the screen object holding the
		// builder.
		screenObject.GetComponent<TitleScreenGameBuilder>().Destruct();
		LoadMenu(Screens.LevelPacks);
	}

	private void Update()
	{
		// Only the shop and level select screens react to the back key; on other screens it does
		// nothing.
		if (MenuInputEnabled && Input.GetKeyUp(KeyCode.Escape))
		{
			// A shop opened from a level returns to that level once, because the flag is cleared
			// before leaving.
			if (CurrentScreen == Screens.Shop && ShopScreen.needBackToGame)
			{
				ShopScreen.needBackToGame = false;
				GotoGame(ShopScreen.seq, ShopScreen.levelIndex);
			}
			else if (CurrentScreen == Screens.Shop || CurrentScreen == Screens.LevelSelect)
			{
				LoadMenu(Screens.LevelPacks);
			}
		}
	}

	public static void LoadMenu(Screens screen)
	{
		// Any screen value other than Shop opens the level packs prefab.
		instance.Present(screen, instance.Open(screen == Screens.Shop ? instance.shopPrefab : instance.levelPacksPrefab));
		EnableMenuInput();
	}

	/// <summary>
	/// Leaves the game for the sequence's level list; the level at levelIndex is highlighted (none for UNLIMITED).
	/// </summary>
	public static void GotoMenu(LevelSequence sequence, int levelIndex)
	{
		instance.LeaveGame();
		MenuObject menu = instance.Open(instance.levelSelectPrefab);
		// The buttons go under the prefab's UITable, which lays them out when Reposition is called
		// after all are added.
		UITable table = instance.screenObject.GetComponentInChildren<UITable>();
		for (int i = 0; i < sequence.boardData.Length; i++)
		{
			LevelSelectButton button = Instantiate(instance.levelSelectButtonPrefab) as LevelSelectButton;
			button.transform.parent = table.transform;
			// Names are zero-padded: index 0 gives Level01 and index 11 gives Level12.
			button.name = string.Format("Level{0:00}", i + 1);
			button.Init(sequence, i, sequence.HasCompletedLevel(i), i == levelIndex, i == levelIndex, sequence.boardData[i].data.DifficultyRating);
		}
		table.Reposition();
		menu.OverrideTitle(sequence.Name);
		instance.Present(Screens.LevelSelect, menu);
		menu.SetActiveSequence(sequence);
		UserData.SaveLastPackVisited(sequence.ShortNameIdentifier);
		EnableMenuInput();
	}

	public static void GotoGame(LevelSequence sequence, int levelIndex)
	{
		GotoGame(sequence, levelIndex, false);
	}

	public static void GotoGame(LevelSequence sequence, int levelIndex, bool fromTitle)
	{
		instance.StartCoroutine(instance.LoadGame(sequence, levelIndex, fromTitle));
	}

	/// <summary>
	/// Leaving the title board ends its hand hint, shown or still waiting.
	/// </summary>
	private IEnumerator LoadGame(LevelSequence sequence, int levelIndex, bool fromTitle)
	{
		// Menu input goes off first, so a second tap cannot start another load. Nothing here turns
		// it back on, so the game runs with menu input off.
		DisableMenuInput();
		if (fromTitle)
		{
			(FindObjectOfType(typeof(HandyHint)) as HandyHint).InteruptHandHint();
		}
		UserData.SaveLastPackVisited(sequence.ShortNameIdentifier);
		// The level begins and the loading view shows before the old screen is destroyed behind
		// it; each step is awaited in turn.
		yield return StartCoroutine(menuTransition.BeginLoadLevel(sequence, levelIndex));
		yield return StartCoroutine(menuTransition.ShowLoading());
		// The seconds spent in LoadLevelInSequence are measured from here and passed to
		// WaitWhileLoading.
		float loadStarted = Time.realtimeSinceStartup;
		if (fromTitle)
		{
			screenObject.GetComponent<TitleScreenGameBuilder>().Destruct();
		}
		Destroy(screenObject);
		// The banner serves only the menus and is hidden for the game.
		banner.gameObject.SetActive(false);
		LevelSequenceController.LoadLevelInSequence(sequence, levelIndex);
		yield return StartCoroutine(menuTransition.WaitWhileLoading(Time.realtimeSinceStartup - loadStarted));
		yield return StartCoroutine(menuTransition.FinishLoadLevel());
		menuTransition.menuTransitionCamera.gameObject.SetActive(false);
		// The screen becomes Game, which shows the HUD, only after the transition finishes. Game
		// input and loadGameTransitionComplete follow it.
		SetScreen(Screens.Game);
		EnableGameInput();
		if (loadGameTransitionComplete != null)
		{
			loadGameTransitionComplete();
		}
	}

	/// <summary>
	/// From the game the board is torn down first.
	/// </summary>
	public static void GotoShop()
	{
		if (CurrentScreen == Screens.Game)
		{
			instance.LeaveGame();
		}
		LoadMenu(Screens.Shop);
	}

	private void LeaveGame()
	{
		Board.board.TearDownBoard();
		DisableGameInput();
	}

	private MenuObject Open(GameObject prefab)
	{
		if (screenObject != null)
		{
			// Destroy takes effect at the end of the frame, so the old screen still exists while
			// the new one is built.
			Destroy(screenObject);
		}
		screenObject = Instantiate(prefab) as GameObject;
		screenObject.transform.parent = transform;
		return screenObject.GetComponent<MenuObject>();
	}

	private void Present(Screens screen, MenuObject menu)
	{
		// Screens that do not ask for the banner hide it, and those that do are handed it.
		banner.gameObject.SetActive(menu.RequiresBanner);
		if (menu.RequiresBanner)
		{
			menu.TakeBanner(banner);
		}
		// Hover animations start only on the newly opened screen object.
		foreach (HoverSpriteAnim hover in screenObject.GetComponentsInChildren<HoverSpriteAnim>())
		{
			hover.StartHovering();
		}
		SetScreen(screen);
	}

	/// <summary>
	/// The game's controls show only on the game screen.
	/// </summary>
	private static void SetScreen(Screens screen)
	{
		CurrentScreen = screen;
		instance.gameHud.SetActive(screen == Screens.Game);
		if (screenChanged != null)
		{
			screenChanged();
		}
	}
}
