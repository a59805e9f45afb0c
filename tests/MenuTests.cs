/*
 * Drives the start and main-menu scenes as a player would, finding objects by name and clicking,
 * typing and letting time run through Host. Each job then checks the open panel, canvas alphas,
 * saved prefs and the loaded level. Start resets Host, registers the scenes and runs a scene for a
 * second; Menu builds on Start by entering player names, and the profile, options, play, credits
 * and quit jobs begin there. The first two splash jobs run in a temporary data folder with a
 * branding folder beside it, filled with generated PNG and JPEG files. Saved parses the JSON under
 * the game_info pref, so persistence can be checked directly and again after a restart that keeps
 * prefs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using MiniJSON;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using PanelType = MainMenuUIManager.PanelType;

// Start and main menu (jobs 1-11), driven through the example's scenes by object names.
public class MenuTests
{
    /// <summary>
    /// Among objects with the same name, active ones come first and hierarchy order breaks ties;
    /// with no match at all, First throws.
    /// </summary>
    static GameObject O(string name) => Host.HierarchyOrder().Where(g => g.name == name).OrderBy(g => g.activeInHierarchy ? 0 : 1).First();
    static T C<T>(string name) where T : Component => O(name).GetComponent<T>();
    /// <summary>
    /// Each click is followed by a run of wait seconds, one by default, so fades and slides can
    /// finish.
    /// </summary>
    static void Click(string name, float wait = 1) { Host.Click(O(name)); Host.Run(wait); }
    /// <summary>
    /// The field is clicked and given a frame to take focus before the text is typed.
    /// </summary>
    static void Type(string field, string text) { Host.Click(O(field)); Host.Frame(); Host.Type(text); Host.Run(1); }
    static PanelType Open => MainMenuUIManager.Instance.currentPanelType;
    static float Alpha(string name) => C<CanvasGroup>(name).alpha;
    static string Welcome => C<Text>("WelcomeText").text;
    static string[] Rows => O("ProfileList").GetComponentsInChildren<UIPlayerItem>().Select(i => i.text).ToArray();
    /// <summary>
    /// Finds the active object whose Text shows exactly that player name, which is the row label in
    /// the profile list.
    /// </summary>
    static GameObject Row(string player) => Host.HierarchyOrder().First(g => g.activeInHierarchy && g.GetComponent<Text>()?.text == player);
    /// <summary>
    /// Profiles appear in it as a list of per-profile JSON strings, as Job09 reads them.
    /// </summary>
    static Dictionary<string, object> Saved => (Dictionary<string, object>)Json.Deserialize(PlayerPrefs.GetString("game_info"));

    static void Start(string scene = "MainMenu", bool keepPrefs = false)
    {
        // keepPrefs keeps the saved prefs, so a second Start acts as a restart of the game.
        Host.Reset(keepPrefs);
        Debug.quiet = true;
        Scenes.Register();
        Host.Start(scene);
        Host.Run(1);
    }

    // The menu with these players entered as a user would: the first by the first-name panel, the rest as new profiles.
    static void Menu(params string[] players)
    {
        Start();
        // The first name goes through the first-time panel; each later one goes through Profiles,
        // then New profile.
        for (int i = 0; i < players.Length; i++)
            if (i == 0) Type("NameInput", players[0]);
            else { Click("ProfilesButton"); Click("NewProfileButton"); Type("NewNameInput", players[i]); }
    }

    // A temp folder holding Data (Host.dataPath) and branding beside it; dataPath is restored after.
    static void WithBranding(Action<string> test)
    {
        // A fresh GUID-named folder keeps runs apart.
        string dir = Path.Combine(Path.GetTempPath(), "menutests-" + Guid.NewGuid().ToString("N")), old = Host.dataPath;
        Directory.CreateDirectory(Path.Combine(dir, "Data"));
        Host.dataPath = Path.Combine(dir, "Data");
        // The branding path is handed over but not created; a job creates it only when it needs
        // it.
        try { test(Path.Combine(dir, "branding")); }
        finally { Host.dataPath = old; Directory.Delete(dir, true); }
    }

    // A tiny valid PNG (black RGB) of w x h.
    static void Png(string path, int w, int h)
    {
        var o = new MemoryStream();
        // Writes a 32-bit value big-endian, the order PNG uses for chunk lengths and checksums.
        void Be(uint v) => o.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
        void Chunk(string type, byte[] data)
        {
            // The length counts the data only, not the four type bytes.
            Be((uint)data.Length);
            var td = type.Select(ch => (byte)ch).Concat(data).ToArray();
            o.Write(td);
            // CRC-32 over the type plus data, computed bit by bit from all ones and inverted at
            // the end.
            uint c = ~0u;
            foreach (byte b in td) { c ^= b; for (int k = 0; k < 8; k++) c = (c >> 1) ^ (0xEDB88320u & (uint)-(int)(c & 1)); }
            Be(~c);
        }
        o.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10 });
        // Width and height fill only the low two bytes of their four, so sizes above 65535 do not
        // fit.
        Chunk("IHDR", new byte[] { 0, 0, (byte)(w >> 8), (byte)w, 0, 0, (byte)(h >> 8), (byte)h, 8, 2, 0, 0, 0 });
        var z = new MemoryStream();
        // Each row is one filter byte plus three bytes per pixel, all zero; for 3 x 2 that is (3 *
        // 3 + 1) * 2 = 20 bytes. leaveOpen keeps z readable after the zlib stream closes.
        using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) zs.Write(new byte[(w * 3 + 1) * h]);
        Chunk("IDAT", z.ToArray());
        Chunk("IEND", new byte[0]);
        File.WriteAllBytes(path, o.ToArray());
    }

    /// <summary>
    /// The splash scene shows branding images in file-name order, fading each out, then loads the
    /// main menu.
    /// </summary>
    [Fact]
    public void Job01_SplashShowsBrandingSortedThenMainMenu() => WithBranding(branding =>
    {
        Start("Splash");   // no branding folder: the default splash loads the menu
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(PanelType.ENTER_NAME_FIRST_TIME, Open);

        // Two images named out of order, plus a file that is not an image.
        Directory.CreateDirectory(branding);
        Png(Path.Combine(branding, "b_studio.png"), 5, 4);
        Png(Path.Combine(branding, "a_logo.png"), 3, 2);
        File.WriteAllText(Path.Combine(branding, "readme.txt"), "not an image");
        // The splash scene restarts, this time with branding present.
        Host.Reset(); Debug.quiet = true; Scenes.Register(); Host.Start("Splash");
        var img = C<RawImage>("SplashImage"); var group = C<CanvasGroup>("SplashImage");
        var shown = new List<string>(); var least = new List<float>();
        // Runs up to 300 frames and stops as soon as another level has loaded.
        for (int i = 0; i < 300 && Application.loadedLevelName == "Splash"; i++)
        {
            Host.Frame();
            if (img.texture == null) continue;
            string seen = img.texture.width + "x" + img.texture.height + " " + img.GetComponent<AspectRatioFitter>().aspectRatio.ToString("0.00");
            // A new entry starts each time the shown texture changes, and least keeps that image's
            // lowest alpha.
            if (shown.LastOrDefault() != seen) { shown.Add(seen); least.Add(1); }
            least[least.Count - 1] = Math.Min(least[least.Count - 1], group.alpha);
        }
        // Sorted by name: a_logo 3x2 (aspect 3 / 2 = 1.50) comes before b_studio 5x4 (1.25), and
        // the text file is never shown.
        Assert.Equal(new[] { "3x2 1.50", "5x4 1.25" }, shown);
        Assert.All(least, a => Assert.True(a < 0.05f));   // each faded out before the next
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Empty(Debug.errors);
    });

    /// <summary>
    /// Sets up an object as a legacy splash: an Animation, a Splash that calls callBack on the
    /// receiver's object, and a returned GUITexture.
    /// </summary>
    static GUITexture Legacy(GameObject g, SplashScreen receiver, string callBack)
    {
        g.AddComponent<Animation>();
        var s = g.AddComponent<Splash>();
        s.receiver = receiver?.gameObject; s.callBack = callBack;
        return g.AddComponent<GUITexture>();
    }

    [Fact]
    public void Job02_LegacySplashScreenChainsItsFadesThenLoads() => WithBranding(branding =>
    {
        Directory.CreateDirectory(branding);   // a JPEG header (SOF0: 4 x 3)
        File.WriteAllBytes(Path.Combine(branding, "splash1.jpg"), new byte[] { 0xFF, 0xD8, 0xFF, 0xC0, 0, 11, 8, 0, 3, 0, 4, 1, 1, 0x11, 0, 0xFF, 0xD9 });
        Host.Reset(); Debug.quiet = true; Scenes.Register();
        // The first splash comes from a prefab with no receiver; the team splash calls
        // ShowGameSplash and the game splash calls LoadScreen on the screen.
        Host.Register("Legacy", () =>
        {
            var screen = new GameObject("SplashScreen").AddComponent<SplashScreen>();
            screen.levelName = "MainMenu";
            var prefab = Host.Prefab("FirstSplash");
            Legacy(prefab, null, "");
            screen.guiTexturePrefab = prefab;
            screen.dqTeamSplash = Legacy(new GameObject("TeamSplash"), screen, "ShowGameSplash");
            screen.gameSplash = Legacy(new GameObject("GameSplash"), screen, "LoadScreen");
        });
        Host.Start("Legacy");
        var order = new List<string>(); var peak = new Dictionary<string, float>(); var all = new HashSet<GUITexture>();
        // Records the order in which animations start playing and each texture's peak alpha, for
        // up to 500 frames.
        for (int i = 0; i < 500 && Application.loadedLevelName == "Legacy"; i++)
        {
            Host.Frame();
            foreach (var a in Object.FindObjectsOfType<Animation>())
                if (a.playing != null && !order.Contains(a.name)) order.Add(a.name);
            foreach (var g in Object.FindObjectsOfType<GUITexture>())
            { all.Add(g); peak[g.name] = Math.Max(peak.GetValueOrDefault(g.name), g.color.a); }
        }
        Assert.Equal(new[] { "FirstSplash(Clone)", "TeamSplash", "GameSplash" }, order);
        Assert.Equal(3, all.Count);
        foreach (var g in all)
        {
            // Each texture is 1024 x 768, centred with its inset starting half its width and
            // height left of and below the centre.
            Assert.Equal((-512f, -384f, 1024f, 768f), (g.pixelInset.x, g.pixelInset.y, g.pixelInset.width, g.pixelInset.height));
            Assert.Equal(1f, peak[g.name], 3);   // faded in, then out
            Assert.Equal(0f, g.color.a, 3);
        }
        // Only the cloned first splash takes its texture from the JPEG, at 4 x 3.
        Assert.Equal((4, 3), (all.First(g => g.name == "FirstSplash(Clone)").texture.width, all.First(g => g.name == "FirstSplash(Clone)").texture.height));
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Empty(Debug.errors);
    });

    /// <summary>
    /// The splash manager shows its splashes one after another, stepping on a fade-out end or on
    /// Escape.
    /// </summary>
    [Fact]
    public void Job03_SplashManagerStepsOnFadeOutEndAndEscape()
    {
        SplashManager m = null;
        Stage.Load(() =>
        {
            m = Stage.Add<SplashManager>("Splashes");
            m.splashes = new[] { "Logo", "Team", "Game" }.Select(n => { var g = Stage.Obj(n, m); g.SetActive(false); return g; }).ToArray();
        });
        string Shown() => string.Concat(m.splashes.Select(s => s.activeSelf ? "1" : "0"));
        Assert.Equal("000", Shown());
        // The first OnFadeOutEnd shows the first splash.
        m.gameObject.SendMessage("OnFadeOutEnd"); Host.Frame();
        Assert.Equal("100", Shown());
        Host.Key(KeyCode.Escape); Host.Frame();
        Assert.Equal("010", Shown());
        m.gameObject.SendMessage("OnFadeOutEnd"); Host.Frame();
        Assert.Equal("001", Shown());
        Host.Key(KeyCode.Escape); Host.Frame();
        // Escape on the last splash hides it, and one more Escape leaves all three hidden.
        Host.Key(KeyCode.Escape); Host.Frame();
        Assert.Equal("000", Shown());
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// The first name entered becomes the saved current profile and is welcomed; a blank name does
    /// nothing.
    /// </summary>
    [Fact]
    public void Job04_FirstProfileNameIsSavedAndWelcomed()
    {
        Menu();
        Assert.Equal(PanelType.ENTER_NAME_FIRST_TIME, Open);
        Assert.Equal(1f, Alpha("FirstPlayerPanel"));
        Click("OptionsButton");   // menu picks are undone until a name is given
        Assert.Equal(PanelType.ENTER_NAME_FIRST_TIME, Open);
        // NoneSelected being on means no menu button stays picked.
        Assert.True(C<Toggle>("NoneSelected").isOn);
        Type("NameInput", "   ");   // mistake: a blank name is ignored
        Click("NameOkButton");
        Assert.Equal(PanelType.ENTER_NAME_FIRST_TIME, Open);
        Assert.Empty(ProfileManager.Instance.profiles);
        // The trailing space is trimmed, so the saved name is Ann.
        Type("NameInput", "Ann ");
        Assert.Equal(PanelType.NONE, Open);
        Assert.Equal("Ann", Saved["current_profile"]);
        Assert.Equal("Welcome, Ann", Welcome);
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// A second profile is added through the new-profile panel, and a name that already exists
    /// opens an error panel.
    /// </summary>
    [Fact]
    public void Job05_NewProfileAddsRowAndExistingNameShowsError()
    {
        Menu("Ann");
        Click("ProfilesButton");
        Assert.Equal(new[] { "Ann" }, Rows);
        Click("NewProfileButton");
        // Different case and extra spaces still match Ann.
        Type("NewNameInput", "  aNN ");   // mistake: the name exists
        Assert.Equal(PanelType.ERROR_PROFILE_EXISTS, Open);
        Click("ErrorCloseButton");
        Assert.Equal(PanelType.ENTER_NAME, Open);
        Assert.Single(ProfileManager.Instance.profiles);
        C<InputField>("NewNameInput").text = "";   // the player clears the field
        Type("NewNameInput", "Bob");
        Assert.Equal(PanelType.NONE, Open);
        Assert.Equal(new[] { "Ann", "Bob" }, Rows);
        Assert.Equal("Bob", Saved["current_profile"]);
        Assert.Equal("Welcome, Bob", Welcome);
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Picking a profile row and pressing Select makes it current and saves it.
    /// </summary>
    [Fact]
    public void Job06_SelectProfileMakesItCurrentAndSaves()
    {
        Menu("Ann", "Bob");
        Click("ProfilesButton");
        Assert.Equal(new[] { "Ann", "Bob" }, Rows);
        // Clicking the label of Ann's row selects that row.
        Host.Click(Row("Ann")); Host.Run(1);
        Click("SelectProfileButton");
        Assert.Equal(PanelType.NONE, Open);
        Assert.Same(ProfileManager.Instance.profiles[0], ProfileManager.Instance.currentProfile);
        Assert.Equal("Ann", Saved["current_profile"]);
        Assert.Equal("Welcome, Ann", Welcome);
        Assert.Empty(Debug.errors);
    }

    static void Delete(string player, string answer = "DeleteYesButton")
    {
        // Goes through the row's delete button, checks that the DELETE panel opened, then answers
        // it.
        Host.Click(Row(player).GetComponentInParent<UIPlayerItem>().deleteButton); Host.Run(1);
        Assert.Equal(PanelType.DELETE, Open);
        Click(answer);
    }

    /// <summary>
    /// Deleting profiles moves the current profile to the first one left, and deleting the last one
    /// asks for a first name again.
    /// </summary>
    [Fact]
    public void Job07_DeleteProfileMovesCurrentOrAsksFirstName()
    {
        Menu("Ann", "Bob", "Cy");
        Click("ProfilesButton");
        Delete("Cy", "DeleteNoButton");
        Assert.Equal(PanelType.PROFILES, Open);
        Assert.Equal(new[] { "Ann", "Bob", "Cy" }, Rows);
        Delete("Cy");   // the current one: the first left becomes current
        Assert.Equal(PanelType.PROFILES, Open);
        Assert.Equal(new[] { "Ann", "Bob" }, Rows);
        Assert.Equal("Ann", Saved["current_profile"]);
        Assert.Equal("Welcome, Ann", Welcome);
        Delete("Bob");   // not current: Ann stays
        Assert.Equal(new[] { "Ann" }, Rows);
        Assert.Equal("Ann", ProfileManager.Instance.currentProfileName);
        Delete("Ann");
        // With no profile left, the first-name panel opens.
        Assert.Equal(PanelType.ENTER_NAME_FIRST_TIME, Open);
        Assert.Empty(Rows);
        Assert.Empty(ProfileManager.Instance.profiles);
        Assert.Empty((List<object>)Saved["profiles"]);
        Start(keepPrefs: true);   // and on the next start too
        Assert.Equal(PanelType.ENTER_NAME_FIRST_TIME, Open);
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Options apply at once, are stored on OK and restored on Cancel; the resolution manager then
    /// picks a fullscreen size.
    /// </summary>
    [Fact]
    public void Job08_OptionsApplyStoreRestoreAndResolution()
    {
        Menu("Ann");
        Click("OptionsButton");
        // Both sliders start at 0.7 when nothing has been stored.
        Assert.Equal((0.7f, 0.7f), (C<Slider>("SoundSlider").value, C<Slider>("MusicSlider").value));
        Assert.False(C<Toggle>("HardwareCursorToggle").isOn);
        C<Slider>("SoundSlider").value = 0.4f; C<Slider>("MusicSlider").value = 0.2f;   // dragged: applied at once
        Assert.Equal((0.4f, 0.2f), (SoundManager.Instance.SoundLevel, SoundManager.Instance.MusicLevel));
        // Turning the hardware cursor on switches the cursor to CursorMode.Auto at once.
        Click("HardwareCursorToggle");
        Assert.Equal(CursorMode.Auto, Cursor.mode);
        Click("FullScreenToggle");
        Assert.False(Screen.fullScreen);   // only on OK
        Click("OptionsOkButton");
        Assert.Equal(PanelType.NONE, Open);
        // OK stores both levels and the hardware cursor as 1.
        Assert.Equal((0.4f, 0.2f, 1), (PlayerPrefs.GetFloat("SoundLevel"), PlayerPrefs.GetFloat("MusicLevel"), PlayerPrefs.GetInt("HardwareCursor")));
        // Fullscreen comes on at 1920 x 1080.
        Assert.Equal((true, 1920, 1080), (Screen.fullScreen, Screen.width, Screen.height));

        Click("OptionsButton");
        Assert.Equal(0.4f, C<Slider>("SoundSlider").value);
        Assert.True(C<Toggle>("HardwareCursorToggle").isOn && C<Toggle>("FullScreenToggle").isOn);
        C<Slider>("SoundSlider").value = 1f;
        Click("HardwareCursorToggle");
        Assert.Equal(CursorMode.ForceSoftware, Cursor.mode);
        // Cancel brings sound back from 1 to 0.4 and keeps the hardware cursor.
        Click("OptionsCancelButton");
        Assert.Equal(0.4f, SoundManager.Instance.SoundLevel);
        Assert.True(Options.hardwareCursor);
        Assert.Equal(CursorMode.Auto, Cursor.mode);

        var display = Screen.display.ToArray();   // the display also offers 1920x1200 and a taller, narrower 1600x1400
        Screen.display[0] = new Resolution { width = 1920, height = 1200 };
        Screen.display[1] = new Resolution { width = 1600, height = 1400 };
        try
        {
            // The resolution manager goes fullscreen at 1920 x 1200 rather than at the taller,
            // narrower 1600 x 1400.
            new GameObject("ResolutionManager").AddComponent<ResolutionManager>();
            Assert.Equal((true, 1920, 1200), (Screen.fullScreen, Screen.width, Screen.height));
        }
        finally { display.CopyTo(Screen.display, 0); }
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// The first Play asks for a game mode and starts Scene_1_1; later Plays go straight to the
    /// saved scene.
    /// </summary>
    [Fact]
    public void Job09_PlayChoosesModeOnceThenResumesSavedScene()
    {
        Menu("Ann");
        Click("PlayButton");
        Assert.Equal(PanelType.GAME_MODE, Open);
        Click("NormalMode");
        // The two-second wait covers the level load.
        Click("ModeOkButton", 2);
        Assert.Equal("Scene_1_1", Application.loadedLevelName);
        var saved = (Dictionary<string, object>)Json.Deserialize((string)((List<object>)Saved["profiles"])[0]);
        // JSON numbers parse as long, so NORMAL is stored as 2L.
        Assert.Equal(2L, saved["gm"]);   // NORMAL

        Application.LoadLevel("Scene_2_1"); Host.Run(1);   // a transit on: the resume point moves
        Click("PauseButton");
        Click("MainMenuButton", 2);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        // The level's SceneUIManager did not stay loaded in the menu.
        Assert.True(SceneUIManager.Instance == null);   // the level HUD did not come along
        Assert.Equal("Welcome, Ann", Welcome);
        // There is no mode panel this time; the saved scene loads.
        Click("PlayButton", 2);
        Assert.Equal("Scene_2_1", Application.loadedLevelName);
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Credits open and close, Quit No keeps running, and both Quit Yes and closing the window save
    /// the profile.
    /// </summary>
    [Fact]
    public void Job10_CreditsCloseQuitSavesAndQuittingFromMenuSaves()
    {
        Menu("Ann");
        Click("CreditsButton");
        Assert.Equal((PanelType.CREDITS, 1f), (Open, Alpha("CreditsPanel")));
        Click("CreditsOkButton");
        Assert.Equal((PanelType.NONE, 0f), (Open, Alpha("CreditsPanel")));
        Assert.True(C<Toggle>("NoneSelected").isOn);
        Click("QuitButton");
        Click("QuitNoButton");
        Assert.Equal(PanelType.NONE, Open);
        // Answering No leaves the game running.
        Assert.True(Host.running);

        ProfileManager.Instance.SaveMap("map-1");   // kept in memory only, as a level keeps it
        Click("QuitButton");
        Click("QuitYesButton");
        Assert.False(Host.running);
        Start(keepPrefs: true);
        // The map kept in memory was saved on quit and reads back after the restart.
        Assert.Equal("map-1", ProfileManager.Instance.currentProfile.mapJSON);

        ProfileManager.Instance.SaveMap("map-2");
        Host.Quit();   // the window closed from the menu
        Start(keepPrefs: true);
        Assert.Equal("map-2", ProfileManager.Instance.currentProfile.mapJSON);
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Opening a panel slides the bars in and blocks input until the slide ends; closing it slides
    /// them back.
    /// </summary>
    [Fact]
    public void Job11_MenuTogglesOpenPanelsAndSlideMenuMoves()
    {
        Menu("Ann");
        RectTransform Rt(string n) => (RectTransform)O(n).transform;
        // At rest the bars sit at ±420 and the current-player label is fully visible.
        Assert.Equal((420f, -420f, 1f), (Rt("MenuBar").anchoredPosition.y, Rt("BottomBar").anchoredPosition.y, Alpha("CurrentPlayer")));
        Click("OptionsButton", 0.2f);
        // Mid-slide, the bars and the content background take no input.
        Assert.False(C<CanvasGroup>("MenuBar").interactable || C<CanvasGroup>("BottomBar").interactable || C<CanvasGroup>("ContentBackground").interactable);
        Click("ProfilesButton", 0.1f);   // input is off while the menu moves
        Assert.Equal(PanelType.OPTIONS, Open);
        Host.Run(1);
        Assert.True(C<CanvasGroup>("MenuBar").interactable && C<CanvasGroup>("ContentBackground").interactable);
        // Open: the bars have moved in to ±300 and the player label has faded out.
        Assert.Equal((300f, -300f, 0f), (Rt("MenuBar").anchoredPosition.y, Rt("BottomBar").anchoredPosition.y, Alpha("CurrentPlayer")));
        // The content background's offsets move out to ±250.
        Assert.Equal((250f, -250f), (Rt("ContentBackground").offsetMax.y, Rt("ContentBackground").offsetMin.y));
        Assert.Equal(1f, Alpha("OptionsPanel"));

        Click("ProfilesButton", 0.2f); Click("OptionsButton");   // back before options faded out
        Assert.Equal(PanelType.OPTIONS, Open);
        // The options panel takes input again.
        Assert.True(C<CanvasGroup>("OptionsPanel").blocksRaycasts && C<CanvasGroup>("OptionsPanel").interactable);
        Click("ProfilesButton");
        // Switching panels keeps the bars in at 300 and swaps the panel alphas.
        Assert.Equal((PanelType.PROFILES, 0f, 1f), (Open, Alpha("OptionsPanel"), Alpha("ProfilesPanel")));
        Assert.Equal(300f, Rt("MenuBar").anchoredPosition.y);
        Click("ProfilesCancelButton");
        Assert.Equal((PanelType.NONE, 0f), (Open, Alpha("ProfilesPanel")));
        Assert.Equal((420f, -420f, 1f), (Rt("MenuBar").anchoredPosition.y, Rt("BottomBar").anchoredPosition.y, Alpha("CurrentPlayer")));
        // The content background's offsets go back to 0.
        Assert.Equal((0f, 0f), (Rt("ContentBackground").offsetMax.y, Rt("ContentBackground").offsetMin.y));
        Assert.True(C<Toggle>("NoneSelected").isOn);
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Every profile field survives a restart through prefs; names match ignoring case and spaces.
    /// </summary>
    [Fact]
    public void Rules_ProfilesRoundTripThroughPrefsAcrossRestart()
    {
        Menu("Ann", "Bob");
        var bob = ProfileManager.Instance.currentProfile;
        bob.SetSceneStateJSON("S1", "{\"door\":true}");
        bob.SetSceneStateJSON("S1", "{\"door\":false}");   // one entry per scene
        bob.SetSceneStateJSON("S2", "{}");
        // The inventory, journal, game mode and current scene are saved through the manager onto
        // Bob, the current profile.
        ProfileManager.Instance.SaveInventory("[\"ROPE\"]");
        ProfileManager.Instance.SaveJournal("[3]");
        bob.specialStatesJSON = "[\"LIT\"]";
        ProfileManager.Instance.SetGameMode(GameMode.EXPERT);
        ProfileManager.Instance.SaveCurrentScene("Scene_3_2");

        Start(keepPrefs: true);   // a new run: the menu welcomes the saved current player
        var pm = ProfileManager.Instance;
        Assert.Equal(PanelType.NONE, Open);
        Assert.Equal("Welcome, Bob", Welcome);
        Assert.Equal(new[] { "Ann", "Bob" }, pm.profiles.Select(p => p.playerName));
        var p2 = pm.currentProfile;
        Assert.Equal(("Bob", "Scene_3_2", GameMode.EXPERT), (p2.playerName, p2.currentSceneName, p2.gameMode));
        Assert.Equal(("{\"door\":false}", "{}", null), (p2.GetSceneStateJSON("S1"), p2.GetSceneStateJSON("S2"), p2.GetSceneStateJSON("S3")));
        Assert.Equal(("[\"ROPE\"]", "[3]", "[\"LIT\"]", null), (p2.inventoryJSON, p2.journalJSON, p2.specialStatesJSON, p2.mapJSON));
        // Ann's game mode stayed NONE.
        Assert.Equal(GameMode.NONE, pm.profiles[0].gameMode);

        // Names match in any case and spaces, keeping the stored spelling; an unknown name selects nothing.
        Assert.True(pm.SelectProfile(" ANN "));
        // The stored spelling Ann is kept, not the typed ANN.
        Assert.Equal("Ann", pm.currentProfileName);
        Assert.False(pm.SelectProfile("Zed"));
        Assert.Equal("Ann", pm.currentProfileName);
        // An older save lacking keys keeps the defaults.
        var old = new Profile();
        // Only the pn key is present; the other fields keep their defaults.
        old.InitFromJSON("{\"pn\":\"Old\"}");
        Assert.Equal(("Old", "Scene_1_1", GameMode.NONE), (old.playerName, old.currentSceneName, old.gameMode));
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Leaving fullscreen through options gives a 1024 x 768 window, and options persist across a
    /// restart.
    /// </summary>
    [Fact]
    public void Rules_OptionsLeaveFullScreenAndPersistAcrossRestart()
    {
        Menu("Ann");
        Screen.SetResolution(1920, 1080, true);   // running fullscreen
        Click("OptionsButton");
        Assert.True(C<Toggle>("FullScreenToggle").isOn);
        C<Slider>("MusicSlider").value = 0.3f;
        Click("HardwareCursorToggle");
        Click("FullScreenToggle");
        Click("OptionsOkButton");
        // Leaving fullscreen gives a 1024 x 768 window.
        Assert.Equal((false, 1024, 768), (Screen.fullScreen, Screen.width, Screen.height));
        Assert.Equal((1920, 1080), (PlayerPrefs.GetInt("Width"), PlayerPrefs.GetInt("Heigh")));   // the fullscreen size, recorded on leaving

        Click("OptionsButton");   // OK without a fullscreen change leaves the window alone
        Click("OptionsOkButton");
        // The window is still 1024 x 768.
        Assert.Equal((false, 1024, 768), (Screen.fullScreen, Screen.width, Screen.height));

        Host.Quit();
        Start(keepPrefs: true);
        // Music kept its 0.3 while sound stayed at its 0.7 default.
        Assert.Equal((0.3f, 0.7f), (SoundManager.Instance.MusicLevel, SoundManager.Instance.SoundLevel));
        Assert.True(Options.hardwareCursor);
        Assert.Empty(Debug.errors);
    }
}
