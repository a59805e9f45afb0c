// The engine's part: builds the game's three scenes in code from the project's classes (blank art),
// starts "Splash", runs frames and turns commands read from standard input into input.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using PanelType = MainMenuUIManager.PanelType;

public static class Scenes
{
	public static void Register()
	{
		// Each name maps to a build method; "*" catches every scene name that has no entry of its
		// own, so every other scene is built by Level, which reads the loaded name itself.
		Host.Register("Splash", Splash);
		Host.Register("MainMenu", MainMenu);
		Host.Register("*", Level);
	}

	static GameObject Go(string name, Component parent = null, bool active = true)
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent.transform, false);
		// Objects built inactive are not woken when the scene loads: the host sends their Awake
		// and OnEnable only once they are activated.
		g.SetActive(active);
		return g;
	}
	static T Go<T>(string name, Component parent = null, bool active = true) where T : Component => Go(name, parent, active).AddComponent<T>();
	static Text Txt(string name, Component parent) => Go<Text>(name, parent);
	static AudioClip Clip(string name) => new AudioClip(name, 60f);
	static SoundManager.AudioClipInfo Sound(string name) => new SoundManager.AudioClipInfo { audioClip = Clip(name), volume = 1f };
	/// <summary>
	/// Builds one element per value of enum E, in the order Enum.GetValues gives, by passing each
	/// value to make.
	/// </summary>
	static T[] Each<E, T>(Func<E, T> make) => Enum.GetValues(typeof(E)).Cast<E>().Select(make).ToArray();

	static Button Btn(string name, Component parent, UnityAction call)
	{
		var g = Go(name, parent);
		g.AddComponent<Image>();
		var b = g.AddComponent<Button>();
		b.onClick.AddListener(call);
		return b;
	}
	static Toggle Tog(string name, Component parent, ToggleGroup group = null)
	{
		var g = Go(name, parent);
		g.AddComponent<Image>();
		var t = g.AddComponent<Toggle>();
		t.group = group;
		return t;
	}
	static Slider Sld(string name, Component parent, UnityAction<float> call)
	{
		var s = Go<Slider>(name, parent);
		s.onValueChanged.AddListener(call);
		return s;
	}
	static InputField Field(string name, Component parent, UnityAction submit)
	{
		var f = Go<InputField>(name, parent);
		f.gameObject.AddComponent<Image>();
		// The listener drops the edited string, so submit handlers get no argument; Main's type
		// command fires onEndEdit itself after setting the text.
		f.onEndEdit.AddListener(s => submit());
		return f;
	}
	// Hidden at first: transparent, no input, no raycasts.
	static T Panel<T>(string name, Component parent, PanelType type) where T : UIPanelGroup
	{
		var p = Go<T>(name, parent);
		p.paneltype = type;
		var g = p.GetComponent<CanvasGroup>();
		g.alpha = 0; g.interactable = false; g.blocksRaycasts = false;
		return p;
	}
	static T Zoomer<T>(string name, Component parent) where T : UIZoomer
	{
		var z = Go<T>(name, parent, false);
		// Zoomers start inactive and get a fresh CanvasGroup here, unlike Panel, which reads the
		// one already on the object.
		z.canvasGroup = z.gameObject.AddComponent<CanvasGroup>();
		return z;
	}
	/// <summary>
	/// The cast throws unless the component's transform is a RectTransform; x defaults to 0, so
	/// At(bar, 420) places the bar at (0, 420).
	/// </summary>
	static void At(Component c, float y, float x = 0) => ((RectTransform)c.transform).anchoredPosition = new Vector2(x, y);

	static void Splash()
	{
		var s = Go<SplashesFromFolder>("Splash");
		var img = s.rawImage = Go<RawImage>("SplashImage", s);
		img.color = Color.clear;
		img.gameObject.AddComponent<AspectRatioFitter>();
		var group = img.gameObject.AddComponent<CanvasGroup>();
		var fade = s.canvasGroupFadeOutTween = img.gameObject.AddComponent<CanvasGroupFadeOutTween>();
		fade.startDelay = 1.5f;
		// The faded image comes back for the next splash.
		fade.onTweenEnd.AddListener(() => { img.gameObject.SetActive(true); group.alpha = 1; });
		// Added after the reset listener, so the image is active and opaque again before
		// ShowNextSplash runs.
		fade.onTweenEnd.AddListener(s.ShowNextSplash);
		// Built inactive; once activated, its onEnable calls LoadLevel with levelName set to
		// "MainMenu".
		var d = Go<UISplash>("DefaultSplash", s, false);
		d.levelName = "MainMenu";
		d.onEnable.AddListener(d.LoadLevel);
		s.defaultSplash = d.gameObject;
	}

	static void Managers()
	{
		var sm = Go<SoundManager>("SoundManager");
		sm.musicThemePlayer = Go<MusicThemePlayer>("MusicThemePlayer", sm);
		// One entry per MusicTheme value, each with a single blank clip named after the theme, so
		// MAIN_MENU gets a clip named "MAIN_MENU".
		sm.musicThemeInfos = Each((MusicTheme t) => new SoundManager.MusicThemeInfo { musicTheme = t, musics = new[] { Clip(t.ToString()) } });
		sm.grabItemACI = Sound("grab"); sm.outdoorTransitACI = Sound("outdoor"); sm.indoorTransitACI = Sound("indoor"); sm.journalNewItemACI = Sound("journal");
		// One 32 by 32 blank texture per CursorType, named after the type.
		Go<CursorManager>("CursorManager").cursors = Each((CursorType t) => new CursorManager.CursorInfo { cursorType = t, textures = new[] { Host.Texture(t.ToString(), 32, 32) } });
		Go<LocalizationManager>("LocalizationManager");
		Go<ProfileManager>("ProfileManager");
	}

	static void MainMenu()
	{
		Go<EventSystem>("EventSystem");
		// Only this scene calls Managers; Level builds none of these managers.
		Managers();
		var ssm = Go<SceneStateManager>("SceneStateManager");
		ssm.sceneCode = "MAINMENU"; ssm.saveCurrentScene = false; ssm.musicTheme = MusicTheme.MAIN_MENU;

		var ui = Go<MainMenuUIManager>("MainMenuUI");
		var slide = ui.uiSlideMenuGroup = Go<UISlideMenuGroup>("SlideMenu", ui);
		var bar = slide.uiMenuBar = Go<UIMenuBar>("MenuBar", slide);
		// Both bars start at their closed positions: the menu bar at y 420 rather than the opened
		// 300, and the bottom bar at -420 rather than -300.
		bar.openedPosition = 300; bar.closedPosition = 420; At(bar, 420);
		var bottom = slide.uiBottomBar = Go<UIBottomBar>("BottomBar", slide);
		bottom.openedPosition = -300; bottom.closedPosition = -420; At(bottom, -420);
		var bg = slide.uiContentBackground = Go<UIContentBackground>("ContentBackground", slide);
		bg.topOpenedPosition = 250; bg.topClosedPosition = 0; bg.bottomOpenedPosition = 250; bg.bottomClosedPosition = 0;
		var player = slide.uiCurrentPlayerGroup = Go<UICurrentPlayerGroup>("CurrentPlayer", slide);
		ui.currentPlayerNameText = Txt("WelcomeText", player);

		// The menu toggles, and the unseen one that means "none selected".
		var menu = Go<ToggleGroup>("MenuToggles", bar);
		ui.noMenuSelectedToggle = Go<Toggle>("NoneSelected", menu);
		ui.noMenuSelectedToggle.group = menu;
		ui.noMenuSelectedToggle.isOn = true;
		// Each pair becomes a toggle in the menu group with a UIMenuButton; a toggle change
		// reaches mb.OnValueChanged, and the button's onMenuClicked passes on to ui.OpenPanel.
		foreach (var (name, type) in new[] { ("PlayButton", PanelType.PLAY), ("OptionsButton", PanelType.OPTIONS),
			("ProfilesButton", PanelType.PROFILES), ("CreditsButton", PanelType.CREDITS), ("QuitButton", PanelType.QUIT) })
		{
			var t = Tog(name, menu, menu);
			var mb = t.gameObject.AddComponent<UIMenuButton>();
			mb.panelType = type;
			mb.onMenuClicked.AddListener(ui.OpenPanel);
			t.onValueChanged.AddListener(mb.OnValueChanged);
		}

		var opt = ui.uiOptionPanelGroup = Panel<UIOptionPanelGroup>("OptionsPanel", ui, PanelType.OPTIONS);
		// The full-screen toggle gets no listener here; only the cursor toggle and the two sliders
		// report changes to the panel.
		opt.fullScreenToggle = Tog("FullScreenToggle", opt);
		opt.customCursorToggle = Tog("HardwareCursorToggle", opt);
		opt.customCursorToggle.onValueChanged.AddListener(opt.OnCursorChange);
		opt.soundVolumeSlider = Sld("SoundSlider", opt, opt.OnSoundVolumeChange);
		opt.musicVolumeSlider = Sld("MusicSlider", opt, opt.OnMusicVolumeChange);
		Btn("OptionsOkButton", opt, opt.OnOkClick);
		Btn("OptionsCancelButton", opt, opt.OnCancelClick);

		var prof = ui.uiProfilePanelGroup = Panel<UIProfilePanelGroup>("ProfilesPanel", ui, PanelType.PROFILES);
		// The row is a prefab outside the scene; Go parents its name text and delete button before
		// adding their components, as Host.Prefab requires.
		var row = Host.Prefab("PlayerRow");
		var item = row.AddComponent<UIPlayerItem>();
		row.AddComponent<Image>();
		row.AddComponent<Toggle>().onValueChanged.AddListener(item.OnValueChanged);
		item.nameText = Txt("PlayerName", row.transform);
		item.deleteButton = Btn("DeleteButton", row.transform, item.OnDelete).gameObject;
		prof.uiPlayerItemPrefab = row;
		prof.scrollrect = Go("ProfileScroll", prof);
		// The list object sits under the scroll object, and contentTransform points at that same
		// list.
		prof.content = Go("ProfileList", prof.scrollrect.transform);
		prof.content.AddComponent<ToggleGroup>();
		prof.contentTransform = prof.content.transform;
		prof.scrollBarObject = Go("ProfileScrollBar", prof);
		Btn("NewProfileButton", prof, prof.OnNewClick);
		Btn("SelectProfileButton", prof, prof.OnSelectClick);
		Btn("ProfilesCancelButton", prof, prof.OnCancelClick);

		var first = ui.uiFirstPlayerPanelGroup = Panel<UIFirstPlayerPanelGroup>("FirstPlayerPanel", ui, PanelType.ENTER_NAME_FIRST_TIME);
		first.nameInputField = Field("NameInput", first, first.OnSubmit);
		Btn("NameOkButton", first, first.OnSubmit);

		var add = ui.uiNewPlayerPanelGroup = Panel<UINewPlayerPanelGroup>("NewPlayerPanel", ui, PanelType.ENTER_NAME);
		add.uiProfilePanelGroup = prof;
		add.nameInputField = Field("NewNameInput", add, add.OnSubmit);
		Btn("NewNameOkButton", add, add.OnSubmit);
		Btn("NewNameCancelButton", add, add.OnCancel);

		// One delete panel is held by both the profiles panel and the menu manager, and it links
		// back to the profiles panel.
		var del = prof.uiDeletePanelGroup = ui.uiDeletePanelGroup = Panel<UIDeleteProfilePanelGroup>("DeletePanel", ui, PanelType.DELETE);
		del.uiProfilePanelGroup = prof;
		Btn("DeleteYesButton", del, del.OnYesClick);
		Btn("DeleteNoButton", del, del.OnNoClick);

		var err = ui.uiErrorGroup = Panel<UIErrorGroup>("ErrorPanel", ui, PanelType.ERROR_PROFILE_EXISTS);
		Btn("ErrorCloseButton", err, err.OnClose);

		var mode = ui.uiGameModeGroup = Panel<UIGameModeGroup>("GameModePanel", ui, PanelType.GAME_MODE);
		var modes = Go<ToggleGroup>("ModeToggles", mode);
		foreach (var (name, gm) in new[] { ("RelaxedMode", GameMode.RELAXED), ("NormalMode", GameMode.NORMAL), ("ExpertMode", GameMode.EXPERT) })
		{
			var t = Tog(name, modes, modes);
			var mt = t.gameObject.AddComponent<UIModeToggle>();
			mt.gameMode = gm;
			// Each mode toggle starts with its "On" object inactive and its "Off" object active.
			mt.onObj = Go(name + "On", t, false);
			mt.offObj = Go(name + "Off", t);
			t.onValueChanged.AddListener(mt.OnValueChanged);
			// Set after the listener is added, so a change of value here goes through
			// mt.OnValueChanged; only the mode equal to UIGameModeGroup.currentGameMode is set on.
			t.isOn = gm == UIGameModeGroup.currentGameMode;
		}
		Btn("ModeOkButton", mode, mode.OnOkClick);
		Btn("ModeCancelButton", mode, mode.OnCancelClick);

		var credits = ui.uiCreditsPanelGroup = Panel<UICreditsPanelGroup>("CreditsPanel", ui, PanelType.CREDITS);
		Btn("CreditsOkButton", credits, credits.OnOkClick);

		var quit = ui.uiQuitPanelGroup = Panel<UIQuitPanelGroup>("QuitPanel", ui, PanelType.QUIT);
		Btn("QuitYesButton", quit, quit.OnQuit);
		Btn("QuitNoButton", quit, quit.OnCancel);
	}

	// A level: its state manager, and the in-game HUD and managers that a later copy hands over to.
	public static void Level()
	{
		// The scene code is the loaded scene name in upper case, so a scene loaded as "Hall" gets
		// "HALL".
		Go<SceneStateManager>("SceneStateManager").sceneCode = Application.loadedLevelName.ToUpper();

		var ui = Go<SceneUIManager>("HUD");
		// Unlike MainMenu's root EventSystem, this one is a child of the HUD.
		Go<EventSystem>("EventSystem", ui);
		var info = ui.uiInfoPopUp = Go<UIInfoPopUp>("InfoPopUp", ui, false);
		info.canvasGroup = info.gameObject.AddComponent<CanvasGroup>();
		info.messageText = Txt("InfoText", info);

		var inv = ui.uiInventoryGroup = Go<UIInventoryGroup>("InventoryBar", ui);
		inv.gameObject.AddComponent<Image>();
		inv.inventoryRectTransform = (RectTransform)inv.transform;
		// The bar starts at UIInventoryGroup's own hiddenPosition value, used as the y coordinate.
		At(inv, inv.hiddenPosition);
		var scroll = ui.itemsScrollRect = Go<ScrollRect>("ItemsScroll", inv);
		ui.itemsListObject = Go("ItemsList", scroll);
		// The list object becomes the ScrollRect's content, so scrolling moves it.
		scroll.content = (RectTransform)ui.itemsListObject.transform;
		ui.scrollSpeed = 0.1f;
		// Both arrows start inactive, at x -450 and 450 (dir times 450).
		ui.scrollButtonLeft = Arrow("ScrollLeftButton", inv, ui, -1);
		ui.scrollButtonRight = Arrow("ScrollRightButton", inv, ui, 1);
		ui.itemsLayerObject = Go("ItemsLayer", ui);

		var journal = ui.uiJournal = Zoomer<UIJournal>("Journal", ui);
		journal.leftPagePos = (RectTransform)Go("LeftPage", journal).transform;
		journal.rightPagePos = (RectTransform)Go("RightPage", journal).transform;
		journal.prevObject = Btn("JournalPrevButton", journal, journal.OnPrevCLick).gameObject;
		journal.nextObject = Btn("JournalNextButton", journal, journal.OnNextClick).gameObject;
		Btn("JournalCloseButton", journal, journal.Hide);
		// The top row sits at y 300: journal at x -400, map at -250, hint at 250, pause at 400.
		var jb = Btn("JournalButton", ui, journal.Show);
		At(jb, 300, -400);
		var jbutton = ui.uiJournalButton = jb.gameObject.AddComponent<UIJournalButton>();
		// Added after journal.Show, so a click opens the journal first and then runs
		// HideNewJournalItem.
		jb.onClick.AddListener(jbutton.HideNewJournalItem);
		jbutton.newJournalItemNormalObj = Go("JournalNewMark", jb, false);
		jbutton.newJournalItemHoverObj = Go("JournalNewMarkHover", jb, false);
		jbutton.newItemAnim = Go("JournalNewAnim", jb, false);

		var pause = ui.uiPauseMenu = Zoomer<UIPauseMenu>("PauseMenu", ui);
		pause.soundVolumeSlider = Sld("PauseSoundSlider", pause, pause.OnSoundVolumeChange);
		pause.musicVolumeSlider = Sld("PauseMusicSlider", pause, pause.OnMusicVolumeChange);
		Btn("ResumeButton", pause, pause.Hide);
		Btn("MainMenuButton", pause, pause.OnMainMenuClick);
		At(Btn("PauseButton", ui, ui.ShowPauseMenu), 300, 400);

		var map = ui.uiMap = Zoomer<UIMap>("Map", ui);
		Btn("MapCloseButton", map, map.Hide);
		ui.mapButton = Btn("MapButton", ui, map.Show);
		At(ui.mapButton, 300, -250);
		ui.mapButtonAnimObj = Go("MapButtonAnim", ui.mapButton, false);

		var hint = ui.uiHintButton = Go<UIHintButton>("HintButton", ui);
		At(hint, 300, 250);
		hint.gameObject.AddComponent<Image>();
		hint.uiButton = hint.gameObject.AddComponent<Button>();
		hint.uiButton.onClick.AddListener(hint.OnHintButtonClick);
		// Six dots, HintDot1 to HintDot6, then three state objects; all are built inactive.
		hint.dots = Enumerable.Range(1, 6).Select(i => Go("HintDot" + i, hint, false)).ToArray();
		hint.obj = new[] { "HintReady", "HintSkipIcon", "HintHintIcon" }.Select(n => Go(n, hint, false)).ToArray();
		ui.hintObject = Go("Hint", ui, false);
		var where = ui.uiHintLocation = Zoomer<UIHintLocation>("HintLocation", ui);
		where.bgImage = Go<Image>("HintLocationImage", where);
		where.glowObject = Go("HintLocationGlow", where, false);
		Btn("HintGoButton", where, where.OnGoClick);
		Btn("HintLocationCloseButton", where, where.Hide);

		ui.movieLayerObject = Go("MovieLayer", ui);
		var news = ui.uiNewItem = Go<UINewItem>("NewItem", ui, false);
		news.itemImage = Go<Image>("NewItemImage", news);
		news.itemNameText = Txt("NewItemName", news);
		Btn("NewItemCloseButton", news, () => news.gameObject.SetActive(false));
		ui.activeZoneObj = Go("ActiveZone", ui, false);
		var tips = Go<UITooltipManager>("TooltipManager", ui);
		var tip = tips.uiTooltip = Go<UITooltip>("Tooltip", tips, false);
		tip.text = Txt("TooltipText", tip);
		// The tooltip text takes no raycasts, so it does not catch the pointer itself.
		tip.text.raycastTarget = false;
		tip.canvasGroup = tip.gameObject.AddComponent<CanvasGroup>();

		var debug = Go<UIDebug>("DebugLayer", ui);
		ui.debugLayerObject = debug.gameObject;
		At(debug, -300);
		Btn("AddItemsButton", debug, debug.AddItems);
		Btn("ResetSceneButton", debug, debug.ResetScene);
		Btn("ResetProgressButton", debug, debug.ResetProgress);
		Btn("ResetSpecialStatesButton", debug, debug.ResetSpecialStates);
		Txt("SceneNameText", debug).gameObject.AddComponent<UIDebugSceneName>();

		// Each with the identity map lists every ItemType; NONE is dropped, and the rest get one
		// prefab each, in enum order.
		Go<InventoryManager>("InventoryManager").itemPrefabs = Each((ItemType t) => t).Where(t => t != ItemType.NONE).Select(ItemPrefab).ToArray();
		Go<HintManager>("HintManager");
	}

	static GameObject ItemPrefab(ItemType type)
	{
		// The prefab, its sprite and its tooltip key all use the item type's name.
		var p = Host.Prefab(type.ToString());
		p.AddComponent<Image>().sprite = Host.Sprite(type.ToString());
		p.AddComponent<CanvasGroup>();
		p.AddComponent<Item>().itemType = type;
		p.AddComponent<UITooltipTrigger>().tooltipKey = type.ToString();
		return p;
	}

	// The engine scene holds the arrow down (pointer down/up); a click here holds it for half a second.
	static Button Arrow(string name, Component parent, SceneUIManager ui, int dir)
	{
		// The press and the timed release both go through ui.OnArrowPressed, with 0 as the release
		// direction.
		var b = Btn(name, parent, () => { ui.OnArrowPressed(dir); ui.StartCoroutine(Release(ui)); });
		b.gameObject.SetActive(false);
		At(b, 0, dir * 450);
		return b;
	}
	static IEnumerator Release(SceneUIManager ui)
	{
		yield return new WaitForSeconds(0.5f);
		ui.OnArrowPressed(0);
	}
}

static class Program
{
	static void Main()
	{
		// Both paths are relative to the working directory: data in Data, prefs in
		// player.prefs.json.
		Host.dataPath = Path.Combine(Environment.CurrentDirectory, "Data");
		Host.prefsPath = Path.Combine(Environment.CurrentDirectory, "player.prefs.json");
		// Scenes must be registered before Start loads the first one; Run(1) then plays one second
		// of frames before any command is read.
		Scenes.Register();
		Host.Start("Splash");
		Host.Run(1);
		string line;
		// Commands are read until the host stops running or standard input ends.
		while (Host.running && (line = Console.ReadLine()) != null)
		{
			// At most three words: verb, object name and the rest with its spaces kept, so "type
			// NameInput Ann Lee" gives type, NameInput and "Ann Lee".
			var p = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (p.Length == 0) continue;
			Console.WriteLine("> " + line.Trim());
			// For type the third word is the value to enter, so the lookup ignores it; for other
			// verbs it names a row to search, as in "click DeleteButton Bob".
			GameObject g = p.Length > 1 ? Find(p[1], p[0] != "type" && p.Length > 2 ? p[2] : null) : null;
			// Every command is followed by this many seconds of frames; it stays 1 unless a wait
			// sets it.
			float seconds = 1;
			switch (p[0])
			{
				// Only an active object is clicked; an inactive or missing one falls to the
				// default reply.
				case "click" when g != null && g.activeInHierarchy: Host.Click(g); break;
				// Input fields are tried before sliders; onEndEdit is invoked directly so the
				// field's submit listener runs as it would after typing.
				case "type" when g != null && g.activeInHierarchy && p.Length > 2 && g.GetComponent<InputField>() is InputField f && f.IsInteractable():
					f.text = p[2];
					f.onEndEdit.Invoke(f.text);
					break;
				// A slider takes a number in invariant culture, as in "type SoundSlider 0.5",
				// which sets its value to 0.5.
				case "type" when g != null && g.activeInHierarchy && p.Length > 2 && g.GetComponent<Slider>() is Slider s && s.IsInteractable()
					&& float.TryParse(p[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float v):
					s.value = v;
					break;
				case "key" when p.Length > 1 && Enum.TryParse(p[1], out KeyCode key): Host.Key(key); break;
				// If the number does not parse, TryParse leaves seconds at 0, so the default reply
				// prints and Run(0) plays no frames for that line.
				case "wait" when p.Length > 1 && float.TryParse(p[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds): break;
				case "show" when g != null:
					// Takes the first of Text, InputField text, toggle state ("on" or "off") and
					// slider value; with none of these, text is null and prints as empty quotes.
					string text = g.GetComponent<Text>()?.text ?? g.GetComponent<InputField>()?.text
						?? (g.GetComponent<Toggle>() is Toggle t ? (t.isOn ? "on" : "off") : g.GetComponent<Slider>()?.value.ToString(CultureInfo.InvariantCulture));
					Console.WriteLine(p[1] + ": \"" + text + "\" (" + (g.activeInHierarchy ? "active" : "inactive") + ")");
					break;
				default: Console.WriteLine("? cannot " + line.Trim() + " (no such active object, or not interactable)"); break;
			}
			Host.Run(seconds);
		}
		// Input ended while the game still runs, so the host is told to quit.
		if (Host.running) Host.Quit();
	}

	// By name, an active object first; else a shown text (a profile row's name, say).
	// Given a row's shown text, only inside that row (the text's parent): "click DeleteButton Bob".
	static GameObject Find(string name, string row = null)
	{
		var all = (row == null ? Object.FindObjectsOfType<Transform>().Select(t => t.root).Distinct()
			: Object.FindObjectsOfType<Text>().Where(t => t.text == row).Select(t => t.transform.parent ?? t.transform))
			.SelectMany(r => r.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject).ToList();
		// Three passes in order: an active object with the name, any object with the name, then an
		// active object whose Text shows the name; null when all three fail.
		return all.FirstOrDefault(g => g.activeInHierarchy && g.name == name) ?? all.FirstOrDefault(g => g.name == name)
			?? all.FirstOrDefault(g => g.activeInHierarchy && g.GetComponent<Text>()?.text == name);
	}
}
