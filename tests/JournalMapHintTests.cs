/*
 * Integration tests for the journal, map and hint button, run through real scene loads. Level
 * resets the host, starts MainMenu, sets a profile's game mode and loads Scene_1_1. Start has not
 * run yet at that point, so tests assign prefabs, map places and hint lists before the next
 * Host.Frame. The helpers build journal page prefabs, map location buttons with their marker
 * children, and hint lists. Solve sets special states, which both resolve hints and open blocked
 * rooms. Passing nextRun reuses the saved profile, so tests can check what persists from one run
 * to the next.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static Stage;
using J = JournalItemType;

public class JournalMapHintTests
{
    static void Wait(float s) => Host.Run(s, 0.1f);
    /// <summary>
    /// True when the object found by name is active itself, regardless of its parents.
    /// </summary>
    static bool On(string name) => Find(name).activeSelf;

    // The menu with a profile in this mode, then "Scene_1_1" loaded but not yet started (Start runs next frame).
    static SceneUIManager Level(GameMode mode, bool nextRun = false)
    {
        Host.Reset(nextRun); Debug.quiet = true;
        Scenes.Register(); Host.Start("MainMenu"); Host.Frame();
        (nextRun ? ProfileManager.Instance.currentProfile : ProfileManager.Instance.AddNewPlayer("Ann")).gameMode = mode;
        Application.LoadLevel("Scene_1_1"); Host.Frame();
        return SceneUIManager.Instance;
    }
    /// <summary>
    /// Two frames, so the loaded scene's Start has run before the caller asserts.
    /// </summary>
    static void Visit(string scene) { Application.LoadLevel(scene); Host.Frame(); Host.Frame(); }

    /// <summary>
    /// Without a sprite, the page is a plain UIJournalItem. With one, it is a UIJournalItems that
    /// draws the sprite on a Background Image child. 433 relies on UIJournalItems deriving from
    /// UIJournalItem.
    /// </summary>
    static GameObject Page(J type, Sprite own = null)
    {
        var p = Host.Prefab(type.ToString());
        if (own == null) { p.AddComponent<UIJournalItem>().journalItemType = type; return p; }
        var bg = Stage.Obj("Background", p.transform, typeof(Image));
        var page = p.AddComponent<UIJournalItems>();
        page.journalItemType = type; page.sprite = own; page.journalBackground = bg.GetComponent<Image>();
        return p;
    }

    // A place on the (inactive) map: it wakes when the map is shown.
    static UIMapLocationButton Place(UIMap map, string scene, Component parent = null)
    {
        // The button is named after its scene and defaults to a child of the map.
        var g = Stage.Obj(scene, parent ?? map, typeof(Image), typeof(Button));
        var b = g.AddComponent<UIMapLocationButton>();
        b.uiMap = map; b.sceneName = scene;
        b.textCanvasGroup = Stage.Add<CanvasGroup>("Label", b);
        b.jobToDoObject = Stage.Obj("ToDo", b); b.youAreHereObject = Stage.Obj("Here", b); b.isComposedObject = Stage.Obj("Group", b);
        // A click first runs the place's own handler, then its onClick hides the map.
        g.GetComponent<Button>().onClick.AddListener(b.OnClick);
        b.onClick.AddListener(map.Hide);
        return b;
    }

    /// <summary>
    /// Dependencies, journal notes and statuses are empty, so only the listed items can hold the
    /// hint back. The hint's x becomes its scene position.
    /// </summary>
    static HintInfo Hint(string key, float x, params ItemType[] items) => new HintInfo { hintKey = key, scenePosition = new Vector3(x, 0),
        dependingOn = new string[0], needItems = items, needJournalNotes = new J[0], specialStatuses = new string[0] };
    /// <summary>
    /// sceneCode is the upper-cased name, so "Scene_1_2" becomes "SCENE_1_2", the form used by
    /// AddLocationToMap and LocationIsResolved.
    /// </summary>
    static T List<T>(string scene, params HintInfo[] hints) where T : HintsListScriptableObject, new() =>
        new T { sceneCode = scene.ToUpper(), sceneName = scene, bgSprite = Host.Sprite(scene), hints = hints };
    /// <summary>
    /// Hint keys double as special-state keys, so solving a hint means setting its key.
    /// </summary>
    static void Solve(params string[] keys) { foreach (var k in keys) SceneStateManager.Instance.SetSpecialState(k); }

    [Fact]
    public void Job17_JournalSidesPagesMarkOwnSpriteAndNextRun()
    {
        var types = new[] { J.PASSWORD_NOTE, J.CHAINSAW_NOTE, J.YGGDRASIL_PUZZLE_NOTE, J.TERMINAL_NOTE, J.STAMP_NOTE };
        var own = Host.Sprite("stamp");
        var ui = Level(GameMode.NORMAL);
        // Only the stamp page gets its own sprite.
        ui.uiJournal.journalPrefabs = types.Select(t => Page(t, t == J.STAMP_NOTE ? own : null)).ToArray();
        Host.Frame();
        foreach (var t in types) ui.AddJournalItem(t);
        UIJournalItem Entry(int i) => ui.uiJournal.GetComponentsInChildren<UIJournalItem>(true).Single(p => p.journalItemType == types[i]);
        // Entries alternate sides in order: even indices on the left page, odd on the right.
        for (int i = 0; i < 5; i++) Assert.Equal(i % 2 == 0 ? "LeftPage" : "RightPage", Entry(i).transform.parent.name);
        Assert.Same(own, ((UIJournalItems)Entry(4)).journalBackground.sprite);
        Assert.True(On("JournalNewAnim"));
        Host.Hover(Find("JournalButton")); Host.Frame();
        // The new-entry mark shows while the journal button is hovered.
        Assert.True(On("JournalNewMarkHover"));

        Click(Find("JournalButton")); Wait(0.6f);
        Assert.False(On("JournalNewMarkHover"));
        ui.AddJournalItem(J.PASSWORD_NOTE); // mistake: a duplicate is refused, no new mark
        Assert.False(ui.uiJournalButton.hasNewJournalItem);
        bool[] Shown() => Enumerable.Range(0, 5).Select(i => Entry(i).gameObject.activeSelf).ToArray();
        // Five entries make the spreads (0,1), (2,3) and (4). The journal opens on the last
        // spread, which holds entry 4 alone.
        Assert.Equal(new[] { false, false, false, false, true }, Shown()); // opens on the last page
        Assert.True(On("JournalPrevButton")); Assert.False(On("JournalNextButton"));
        Click(Find("JournalPrevButton"));
        Assert.Equal(new[] { false, false, true, true, false }, Shown());
        Click(Find("JournalPrevButton"));
        Assert.Equal(new[] { true, true, false, false, false }, Shown());
        Assert.False(On("JournalPrevButton")); Assert.True(On("JournalNextButton"));

        // The journal's JSON is captured after the save, and the next run must rebuild identical
        // JSON and all five entries from plain prefabs.
        Visit("Scene_1_2"); // saves the profile
        var json = ui.uiJournal.ToJSON();
        ui = Level(GameMode.NORMAL, nextRun: true);
        ui.uiJournal.journalPrefabs = types.Select(t => Page(t)).ToArray();
        Host.Frame();
        Assert.Equal(json, ui.uiJournal.ToJSON());
        Assert.Equal(5, ui.uiJournal.GetComponentsInChildren<UIJournalItem>(true).Length);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job18_MapFoundVisitedPlacesMarksAndTravel()
    {
        var ui = Level(GameMode.NORMAL);
        var map = ui.uiMap;
        // Each blocked room pairs by index with the special key that unblocks it.
        map.blockRoomNames = new[] { "Scene_26", "Scene_38" }; map.blockedRoomSpecialKeys = new[] { "SC26_OPEN", "SC38_SHUT" };
        var places = new[] { "Scene_1_1", "Scene_1_2", "Scene_1_3" }.Select(s => Place(map, s)).ToArray();
        HintManager.Instance.sceneHintsSOs = new[] { List<HintsListScriptableObject>("Scene_1_1", Hint("H1", 0)), List<HintsListScriptableObject>("Scene_1_2", Hint("H2", 0)) };
        var crate = Stage.Obj("Crate", null, typeof(Image), typeof(Button));
        crate.GetComponent<Button>().onClick.AddListener(crate.AddComponent<MapElement>().ActivateMap);
        Host.Frame();
        bool[] Available() => places.Select(p => p.gameObject.activeSelf).ToArray();
        Assert.False(On("MapButton"));
        // Before the crate is clicked the map button is hidden, and only the current scene is
        // available.
        Assert.Equal(new[] { true, false, false }, Available());
        Click(crate);
        Assert.True(On("MapButton")); Assert.True(On("MapButtonAnim"));

        Visit("Scene_1_2");
        Solve("H2"); // no hints left there
        Click(Find("MapButton")); Wait(0.6f);
        Assert.Equal(new[] { true, true, false }, Available());
        Assert.Equal(new[] { false, true }, places.Take(2).Select(p => p.youAreHereObject.activeSelf));
        // Scene_1_1 still has H1 unsolved, while Scene_1_2's only hint is solved.
        Assert.Equal(new[] { true, false }, places.Take(2).Select(p => p.jobToDoObject.activeSelf)); // to do only where hints are left
        Click(places[1].gameObject); Host.Frame(); // you are here: nothing
        Assert.Equal("Scene_1_2", Application.loadedLevelName);
        Click(places[0].gameObject); Host.Frame();
        Assert.Equal("Scene_1_1", Application.loadedLevelName);

        Wait(0.6f); Visit("Scene_26"); // blocked while its key is off
        Click(Find("MapButton")); Wait(0.6f);
        Click(places[1].gameObject); Host.Frame();
        // Clicking the place while inside blocked Scene_26 leaves the scene unchanged until
        // SC26_OPEN is set.
        Assert.Equal("Scene_26", Application.loadedLevelName);
        Solve("SC26_OPEN");
        Click(places[1].gameObject); Host.Frame();
        Assert.Equal("Scene_1_2", Application.loadedLevelName);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job19_HintButtonHintsOtherPlaceMessageAndPuzzleSkip()
    {
        var ui = Level(GameMode.NORMAL);
        var there = List<HintsListScriptableObject>("Scene_1_2", Hint("BOX", 30));
        HintManager.Instance.sceneHintsSOs = new[] { List<HintsListScriptableObject>("Scene_1_1", Hint("ROPE", 10, ItemType.SCENE1_ROPE), Hint("DOOR", 20)), there };
        Host.Frame();
        // Marks Scene_1_2 as visited, so that hints can point there once Scene_1_1 runs out.
        ui.AddLocationToMap("SCENE_1_2"); // visited before
        var button = Find("HintButton");
        Wait(59);
        // In NORMAL the hint becomes ready between 59 s and 60.1 s.
        Assert.False(On("HintReady")); Assert.True(On("HintHintIcon"));
        Wait(1.1f);
        Assert.True(On("HintReady"));
        Click(button);
        // ROPE comes first but needs an item not yet held, so the hint shows DOOR at x 20. Using
        // it clears the ready state.
        Assert.True(On("Hint")); Assert.Equal(new Vector3(20, 0), ui.hintObject.transform.localPosition);
        Assert.False(On("HintReady"));

        InventoryManager.Instance.AddItem(ItemType.SCENE1_ROPE);
        Wait(60.1f); Click(button);
        Assert.Equal(new Vector3(10, 0), ui.hintObject.transform.localPosition); // first in order once its needs are met
        Solve("ROPE", "DOOR");
        Wait(60.1f); Click(button);
        // Once both local hints are solved, the hint names Scene_1_2 through the location panel
        // with that list's background, and its go button travels there.
        Assert.Same(there.bgSprite, ui.uiHintLocation.bgImage.sprite); Assert.True(On("HintLocationGlow"));
        Wait(0.6f); Click(Find("HintGoButton")); Host.Frame();
        Assert.Equal("Scene_1_2", Application.loadedLevelName);
        Solve("BOX");
        Wait(60.1f); Click(button);
        Assert.Equal("There is nothing left to do here.", Find("InfoText").GetComponent<Text>().text);
        Assert.False(On("ActiveZone")); // NORMAL: no active zones

        var puzzle = Stage.Obj("Puzzle"); puzzle.SetActive(false);
        var zoomer = puzzle.AddComponent<UIZoomer>();
        zoomer.canvasGroup = puzzle.AddComponent<CanvasGroup>(); zoomer.isPuzzle = true; zoomer.zoomerCode = "PUZZLE";
        zoomer.onPuzzleSkip.AddListener(zoomer.Hide);
        zoomer.Show(); Host.Frame();
        // While a puzzle zoomer is open, the skip icon replaces the hint icon.
        Assert.True(On("HintSkipIcon")); Assert.False(On("HintHintIcon"));
        Wait(89);
        Assert.False(On("HintReady"));
        // The skip becomes ready between 89 s and 90.1 s. Using it raises onPuzzleSkip, which
        // hides the puzzle, and the hint icon returns with no zoomer in focus.
        Wait(1.1f); Click(button); Wait(0.6f);
        Assert.False(puzzle.activeSelf);
        Assert.True(On("HintHintIcon")); Assert.Null(ui.zoomerInFocus);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job19_RelaxedAndExpertTimersSkipAndActiveZone()
    {
        // The same timeline is run in RELAXED and in EXPERT. Only RELAXED gets hints, active zones
        // and skips.
        foreach (var mode in new[] { GameMode.RELAXED, GameMode.EXPERT })
        {
            bool relaxed = mode == GameMode.RELAXED;
            var ui = Level(mode);
            HintManager.Instance.sceneHintsSOs = new[] { List<HintsListScriptableObject>("Scene_1_1", Hint("H", 40)) };
            Host.Frame();
            Wait(29.8f);
            Assert.False(On("HintReady"));
            Wait(0.3f);
            // In RELAXED the hint becomes ready between 29.8 s and 30.1 s.
            Assert.Equal(relaxed, On("HintReady"));
            Wait(14.3f);
            Assert.False(On("ActiveZone"));
            Wait(1);
            // The active zone appears between 44.4 s and 45.4 s, at the position of the remaining
            // hint.
            Assert.Equal(relaxed, On("ActiveZone")); // every 45 s in RELAXED
            if (relaxed) Assert.Equal(new Vector3(40, 0), ui.activeZoneObj.transform.localPosition);
            // An empty event is enough to enter skip mode. The icon appears, and the skip becomes
            // ready after 30.1 s more, only in RELAXED.
            ui.SetSkipMode(new UnityEvent());
            Assert.Equal(relaxed, On("HintSkipIcon"));
            Wait(30.1f);
            Assert.Equal(relaxed, On("HintReady"));
            if (!relaxed) { Click(Find("HintButton")); Assert.False(On("Hint")); }
            Assert.Empty(Debug.errors);
        }
    }

    [Fact]
    public void Journal_DropsUnknownSavedEntriesAndTypesWithoutPage()
    {
        var ui = Level(GameMode.NORMAL);
        // The saved list holds one value with no matching journal type. Loading drops it and keeps
        // the other two in order.
        ProfileManager.Instance.currentProfile.journalJSON = "[2,999,1]";
        ui.uiJournal.journalPrefabs = new[] { Page(J.PASSWORD_NOTE), Page(J.CHAINSAW_NOTE) };
        Host.Frame();
        Assert.Equal("[2,1]", ui.uiJournal.ToJSON());
        ui.AddJournalItem(J.STAMP_NOTE); // no page for it: not added, no mark
        Assert.False(ui.uiJournalButton.hasNewJournalItem);
        // A refused entry leaves the saved JSON as it was.
        Assert.Equal("[2,1]", ProfileManager.Instance.currentProfile.journalJSON);
        Click(Find("JournalButton")); Wait(0.6f);
        Assert.False(On("JournalPrevButton") || On("JournalNextButton")); // two entries fit one spread
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Map_ComesBackNextRun_ExpertHidesMarks_GroupOpensSubMap()
    {
        var ui = Level(GameMode.EXPERT);
        // The map is unlocked and both scenes are visited in EXPERT, so the next run can restore
        // them.
        Host.Frame(); ui.ActivateMap(); Visit("Scene_1_2"); Visit("Scene_1_1"); // a scene's start saves the profile
        ui = Level(GameMode.EXPERT, nextRun: true);
        var map = ui.uiMap;
        // In EXPERT the marks legend stays hidden.
        var legend = Stage.Obj("Legend", map); map.mapMarksLegendObject = new[] { legend };
        var sub = Stage.Obj("SubMap", ui); sub.SetActive(false);
        var subMap = sub.AddComponent<UIZoomer>(); subMap.canvasGroup = sub.AddComponent<CanvasGroup>();
        var one = Place(map, "Scene_1_1");
        // A composed place opens its sub-map zoomer instead of travelling.
        var group = Place(map, "Scene_1_2"); group.isComposed = true; group.composeZommer = subMap;
        // A scene with no hints counts as resolved, so it shows no to-do mark.
        HintManager.Instance.sceneHintsSOs = new[] { List<HintsListScriptableObject>("Scene_1_1") }; // no hints: resolved
        Host.Frame();
        Assert.True(On("MapButton")); Assert.False(legend.activeSelf);
        Click(Find("MapButton")); Wait(0.6f);
        Assert.True(one.gameObject.activeSelf && group.gameObject.activeSelf);
        Assert.True(map.LocationIsResolved("SCENE_1_1")); Assert.False(one.jobToDoObject.activeSelf);
        Assert.True(group.isComposedObject.activeSelf);
        Click(group.gameObject); Wait(0.6f);
        // The sub-map is shown, the map is hidden and the level stays Scene_1_1.
        Assert.True(sub.activeSelf); Assert.False(map.gameObject.activeSelf);
        Assert.Equal("Scene_1_1", Application.loadedLevelName);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void HintRules_DependenciesStatusesZoomersAndLobbyDoor()
    {
        var ui = Level(GameMode.NORMAL);
        // IN_BOX sits inside zoomer BOX, which opens at 50, and its inner zoomer LID opens at 60.
        // Its own position is 5.
        var box = Hint("IN_BOX", 5); box.isInsideZoomer = true; box.zoomerKey = "BOX"; box.zoomerScenePosition = new Vector3(50, 0);
        box.zoomerKey2 = "LID"; box.zoomerScenePosition2 = new Vector3(60, 0);
        var dep = Hint("DEP", 1); dep.dependingOn = new[] { "IN_BOX" };
        var spec = Hint("SPEC", 2); spec.specialStatuses = new[] { "POWER" };
        // List order is DEP (1), SPEC (2), IN_BOX (5), but DEP waits on IN_BOX and SPEC waits on
        // POWER.
        var lobby = List<HintsListScene26ScriptableObject>("Scene_1_1", dep, spec, box); lobby.doorOpenedSpecialKey = "SC26_DOOR";
        HintManager.Instance.sceneHintsSOs = new HintsListScriptableObject[] { lobby, List<HintsListScriptableObject>("Scene_1_2", Hint("B", 30)) };
        Host.Frame();
        ui.AddLocationToMap("SCENE_1_2");
        (bool, Vector3, string) Next() => (HintManager.Instance.GetNextHint(out var p, out var h), p, h?.sceneName);
        // IN_BOX is the first open hint. With no zoomer open, it points where BOX opens.
        Assert.Equal((true, new Vector3(50, 0), (string)null), Next()); // where its zoomer opens
        foreach (var (code, x) in new[] { ("BOX", 5), ("LID", 60), ("OTHER", 0) })
        {
            var g = Stage.Obj(code); g.SetActive(false);
            var z = g.AddComponent<UIZoomer>(); z.canvasGroup = g.AddComponent<CanvasGroup>(); z.zoomerCode = code;
            ui.RegisterZoomer(z);
            // With BOX open the hint moves to 5, with LID also open it moves to 60, and with an
            // unrelated zoomer on top there is no hint.
            Assert.Equal((x != 0, new Vector3(x, 0), (string)null), Next());
        }
        // The message shown when the open zoomer holds nothing to do.
        Assert.Equal("There is nothing left to do here. Close this view and look around.", Find("InfoText").GetComponent<Text>().text);
        ui.openZoomers.Clear();
        Solve("IN_BOX");
        Assert.Equal((true, new Vector3(1, 0), (string)null), Next());
        Solve("DEP");
        // Only SPEC is left, and it is blocked. Scene_1_2 is not offered while the lobby door key
        // is unset.
        Assert.Equal((false, Vector3.zero, (string)null), Next()); // lobby door shut: no other place
        Solve("SC26_DOOR");
        // With the door open, the hint names Scene_1_2.
        Assert.Equal((false, Vector3.zero, "Scene_1_2"), Next());
        Solve("POWER");
        // Setting POWER releases SPEC at 2.
        Assert.Equal((true, new Vector3(2, 0), (string)null), Next());
        Assert.Empty(Debug.errors);
    }
}
