/*
 * Builds a full level through the game's registered scenes, then checks zoomers, the info popup,
 * the pause menu, the tutorial chain and the debug layer by clicking, dragging, pressing keys and
 * advancing time. The checks read canvas alpha, active flags, inventory contents and the loaded
 * level name. Level starts each test from a reset host; each test then adds its own objects with
 * Stage's helpers and the builders here (Grab, Tagged, Step, Next, Tutorial). Every test ends by
 * asserting that nothing went to Debug.errors, so a logged warning passes but an error fails.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static Stage;
using Object = UnityEngine.Object;
using IT = ItemType;

// Jobs 20, 21, 24, 26, 27 in a level of example/Program.cs (persistent HUD), the job's own scene
// objects added after the load.
public class ZoomerInfoPauseTutorialDebugTests
{
    // Menu first (it holds the persistent managers), a profile, then the level.
    static void Level(string scene = "Scene_1_1")
    {
        // Reset comes first so no object or Instance left by an earlier test survives into this
        // one; Scenes.Register makes the scene names used by Start and LoadLevel loadable.
        Host.Reset(); Debug.quiet = true; Scenes.Register();
        // The frame after Start lets the menu's objects wake before ProfileManager.Instance is
        // used on the next line.
        Host.Start("MainMenu"); Host.Frame();
        ProfileManager.Instance.AddNewPlayer("Ann");
        // The frame after LoadLevel lets the level's objects wake before the test adds its own;
        // Job24 and Job27 later read Application.loadedLevelName to see later switches.
        Application.LoadLevel(scene); Host.Frame();
    }

    static InventoryManager Inv => InventoryManager.Instance;
    /// <summary>
    /// A pickup area for item t at (x, 200) on the scene root, named after the item; Job20 places
    /// two of them, at -300 and -450.
    /// </summary>
    static PointerClieckAreaGrabItem Grab(IT t, float x)
    {
        var g = Area<PointerClieckAreaGrabItem>(t.ToString(), x, 200);
        g.itemType = t;
        return g;
    }

    /// <summary>
    /// Crate zoomer: each of its two grab areas hides itself and calls HideZoomer, so the
    /// assertions show the condition closes the crate only once both dependObj are gone. Then
    /// special zoomers opened from items: a leaflet solved by dragging its cover, and a password
    /// note closed by an outside click.
    /// </summary>
    [Fact]
    public void Job20_ZoomersOpenFadeFocusHideAndSpecialZoomersFromItems()
    {
        Level();
        var ui = SceneUIManager.Instance;
        // Created inactive with code CRATE; the outside-click area is its child, 100 units above
        // the crate area at (300, 200).
        var crate = Zoomer<UIZoomer>(Go("CrateZoomer", null, false), "CRATE");
        var outside = Area<UIZoomerOutsideClick>("CrateOutside", 0, 300, crate);
        var cond = crate.gameObject.AddComponent<UIZoomerHideCondition>();
        cond.onHideZoomer.AddListener(crate.Hide);
        cond.dependObj = new[] { IT.SCENE1_ROPE, IT.SCENE1_TREE_BRANCH }.Select((t, i) =>
        {
            var g = Area<PointerClieckAreaGrabItem>(t.ToString(), 100 * i, 0, crate);
            g.itemType = t;
            g.onItemGrabbed.AddListener(() => g.gameObject.SetActive(false));
            g.onItemGrabbed.AddListener(cond.HideZoomer);
            return g.gameObject;
        }).ToArray();
        var area = Area<PointerClickAreaShowZoomer>("Crate", 300, 200);
        area.zoomerObject = crate.gameObject;

        // After 0.2 of a fade, alpha is partway and the zoomer takes no input, yet it already
        // holds the focus from the click.
        Host.Click(area.gameObject); Host.Run(0.2f);
        Assert.InRange(crate.canvasGroup.alpha, 0.1f, 0.99f);
        Assert.False(crate.canvasGroup.interactable); // no input while fading in
        Assert.Same(crate, ui.zoomerInFocus);
        Host.Run(0.4f);
        Assert.Equal((1f, true), (crate.canvasGroup.alpha, crate.canvasGroup.interactable));
        Host.Click(cond.dependObj[0]); Host.Run(0.6f); // one of two taken: stays open
        Assert.True(Has(IT.SCENE1_ROPE) && crate.gameObject.activeSelf);
        // The outside click clears the focus within one frame, while the fade out still needs the
        // following 0.6 before the object goes inactive.
        Host.Click(outside.gameObject); Host.Frame();
        Assert.Null(ui.zoomerInFocus);
        Host.Run(0.6f);
        Assert.False(crate.gameObject.activeSelf);
        // Reopened so the second grab area can be reached.
        Host.Click(area.gameObject); Host.Run(0.6f);
        Host.Click(cond.dependObj[1]); Host.Run(0.6f); // the last one: the condition hides it
        Assert.False(crate.gameObject.activeSelf);

        // Special zoomers: prefabs opened when their item is taken, on the zoomer canvas.
        Go("ZoomerCanvas").AddComponent<UIZoomerCanvas>();
        // The journal prefab carries LEAFLET_PASSWORD, the same type the leaflet zoomer sets, so
        // solving the leaflet can add that page to the journal.
        var page = Host.Prefab("LeafletPage");
        page.AddComponent<UIJournalItem>().journalItemType = JournalItemType.LEAFLET_PASSWORD;
        ui.uiJournal.journalPrefabs = new[] { page };
        var lp = Host.Prefab("LeafletZoomer");
        var drag = Go("Cover", lp).AddComponent<DraggableItem>();
        var back = Go("GiveBack", lp).AddComponent<Button>();
        var leaflet = lp.AddComponent<LeafletZoomer>();
        leaflet.uiZoomer = Zoomer<UIZoomer>(lp, "LEAFLET");
        leaflet.firstItem = IT.SCENE3_LEAFLET_PAGE; leaflet.secondItem = IT.SCENE8_LEAFLET_COVER;
        leaflet.coverRectTransform = (RectTransform)drag.transform;
        leaflet.winCondition = new Vector2(200, 100);
        leaflet.journalItemType = JournalItemType.LEAFLET_PASSWORD;
        drag.onDragEnd.AddListener(leaflet.CheckPosition);
        back.onClick.AddListener(leaflet.GiveItems);
        Prefab(IT.SCENE8_LEAFLET).zoomerPrefab = lp;
        var part = Prefab(IT.SCENE3_LEAFLET_PAGE);
        part.combinesWithType = IT.SCENE8_LEAFLET_COVER; part.resultItemType = IT.SCENE8_LEAFLET;
        var np = Host.Prefab("PasswordNote");
        Go("NoteOutside", np).AddComponent<UIZoomerOutsideClick>();
        Zoomer<UIZoomer>(np, "NOTE").onHideEnd.AddListener(np.AddComponent<PasswordNoteZoomer>().OnZoomerClose);
        Prefab(IT.SCENE10_NOTE_WITH_PASS).zoomerPrefab = np;
        var takeLeaflet = Grab(IT.SCENE8_LEAFLET, -300);

        Host.Click(takeLeaflet.gameObject); Host.Run(0.6f);
        var z = Object.FindObjectOfType<LeafletZoomer>();
        Assert.Same(z.uiZoomer, ui.zoomerInFocus);
        Assert.Equal("ZoomerCanvas", z.transform.parent.name);
        Assert.False(Has(IT.SCENE8_LEAFLET)); // taken into the zoomer
        Host.Click(z.GetComponentInChildren<Button>().gameObject); Host.Frame(); // give the parts back
        // Unity's overloaded == reports a destroyed object as null, which Assert.Null on the
        // reference would not see.
        Assert.True(z == null);
        Assert.True(Has(IT.SCENE3_LEAFLET_PAGE) && Has(IT.SCENE8_LEAFLET_COVER));

        // Given back over an open zoomer: that one keeps the focus, and the hint button answers for it.
        ProfileManager.Instance.currentProfile.gameMode = GameMode.NORMAL; ui.uiHintButton.Init();
        HintManager.Instance.sceneHintsSOs = new HintsListScriptableObject[0];
        // Dismisses the new-item popup left by giving the parts back before the crate is reopened.
        Host.Click(Find("NewItemCloseButton")); Host.Frame();
        Host.Click(area.gameObject); Host.Run(0.6f);
        // Selecting the cover and then clicking the page combines them; the resulting leaflet
        // opens its zoomer over the still-open crate.
        Host.Click(Inv.GetInventoryItem(IT.SCENE8_LEAFLET_COVER).gameObject); Host.Frame();
        Host.Click(Inv.GetInventoryItem(IT.SCENE3_LEAFLET_PAGE).gameObject); Host.Run(0.6f); // combined: the leaflet opens
        z = Object.FindObjectOfType<LeafletZoomer>();
        Host.Click(z.GetComponentInChildren<Button>().gameObject); Host.Frame();
        Assert.Same(crate, ui.zoomerInFocus);
        Host.Run(60.1f); Host.Click(Find("HintButton")); Host.Frame();
        Assert.Equal("There is nothing left to do here. Close this view and look around.", ui.uiInfoPopUp.messageText.text);
        Host.Click(outside.gameObject); Host.Run(0.6f);

        Host.Click(takeLeaflet.gameObject); Host.Run(0.6f);
        z = Object.FindObjectOfType<LeafletZoomer>();
        // A drop at (100, 100) is off the win position, so the leaflet stays fully shown.
        Host.Drag(z.coverRectTransform.gameObject, new Vector2(100, 100)); Host.Run(0.6f); // wrong place
        Assert.Equal(1f, z.uiZoomer.canvasGroup.alpha);
        // (203, 98) is 3 and 2 units off the win position (200, 100) and counts as on it: the
        // zoomer closes and the journal gains the page, marked as new.
        Host.Drag(z.coverRectTransform.gameObject, new Vector2(203, 98)); Host.Run(0.6f);
        Assert.True(z == null);
        Assert.True(ui.JournalHasItem(JournalItemType.LEAFLET_PASSWORD));
        Assert.True(ui.uiJournalButton.hasNewJournalItem);

        // Taking the note opens its zoomer; its outside click hides it, and the hide's end runs
        // OnZoomerClose, after which the note item is no longer held.
        Host.Click(Grab(IT.SCENE10_NOTE_WITH_PASS, -450).gameObject); Host.Run(0.6f);
        var note = Object.FindObjectOfType<PasswordNoteZoomer>();
        Host.Click(note.transform.GetChild(0).gameObject); Host.Run(0.6f);
        Assert.True(note == null);
        Assert.False(Has(IT.SCENE10_NOTE_WITH_PASS));
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// The sign cycles its keys in turn, wrapping after the last, and holds each message at full
    /// alpha for about five seconds before fading. A click while carrying an item only returns the
    /// item. UIShowMessageOnce shows its message when enabled, and not again when re-enabled.
    /// </summary>
    [Fact]
    public void Job21_TextAreaShowsMessagesInTurnOnceOnlyAndNotOnPutBack()
    {
        Level();
        var info = SceneUIManager.Instance.uiInfoPopUp;
        var text = info.messageText;
        var sign = Area<PointerClickAreaShowText>("Sign", 300, 200);
        sign.messageKeys = new[] { "WRONG_ITEM_1", "WRONG_ITEM_2" };
        Host.Click(sign.gameObject); Host.Frame();
        Assert.Equal("That does not work here.", text.text);
        Host.Click(sign.gameObject); Host.Frame();
        Assert.Equal("That is not the right item.", text.text);
        Host.Run(4.6f);
        Assert.Equal(1f, info.canvasGroup.alpha);
        Host.Run(1.5f); // faded out after its five seconds
        Assert.False(info.gameObject.activeSelf);

        Inv.AddItem(IT.SCENE1_ROPE);
        var rope = Inv.GetInventoryItem(IT.SCENE1_ROPE);
        Host.Click(rope.gameObject); Host.Frame();
        // With the rope selected, the sign click returns it to ItemsList and resets the status,
        // without showing a message or moving to the next key.
        Host.Click(sign.gameObject); Host.Frame(); // puts the rope back, shows nothing
        Assert.Equal(SceneUIStatus.NONE, SceneUIManager.Instance.sceneStatus);
        Assert.Same(Find("ItemsList").transform, rope.transform.parent);
        Assert.False(info.gameObject.activeSelf);
        // Keys 1 and 2 were shown, so the third shown message wraps back to the first key.
        Host.Click(sign.gameObject); Host.Frame();
        Assert.Equal("That does not work here.", text.text);

        var once = Go("Note", null, false).AddComponent<UIShowMessageOnce>();
        once.messageKey = "WRONG_ITEM_3"; once.specialKey = "NOTE_READ";
        once.gameObject.SetActive(true);
        Assert.Equal("Try something else.", text.text);
        // This click shows key 2 next in the cycle; re-enabling the once-object afterwards leaves
        // that text in place.
        Host.Click(sign.gameObject); Host.Frame();
        once.gameObject.SetActive(false); once.gameObject.SetActive(true);
        Assert.Equal("That is not the right item.", text.text); // not shown again
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Levels are set before opening the pause menu so its sliders read them when it opens; moving
    /// the sliders writes back to SoundManager.
    /// </summary>
    [Fact]
    public void Job24_PauseMenuShowsLevelsSlidersApplyEscapeClosesMainMenuLeaves()
    {
        Level();
        var sm = SoundManager.Instance;
        sm.SoundLevel = 0.4f; sm.MusicLevel = 0.6f;
        var pause = SceneUIManager.Instance.uiPauseMenu;
        Host.Click(Find("PauseButton")); Host.Run(0.6f);
        Assert.Equal((0.4f, 0.6f), (pause.soundVolumeSlider.value, pause.musicVolumeSlider.value));
        pause.soundVolumeSlider.value = 0.2f; pause.musicVolumeSlider.value = 0.9f;
        Assert.Equal((0.2f, 0.9f), (sm.SoundLevel, sm.MusicLevel));

        Host.Key(KeyCode.Escape); Host.Run(0.6f);
        Assert.False(pause.gameObject.activeSelf);
        Host.Click(Find("PauseButton")); Host.Frame();
        // This click lands during the fade-in and is ignored, so the level stays loaded until the
        // second click after 0.6.
        Host.Click(Find("MainMenuButton")); Host.Frame(); // still fading in: no input yet
        Assert.Equal("Scene_1_1", Application.loadedLevelName);
        Host.Run(0.6f);
        Host.Click(Find("MainMenuButton")); Host.Frame();
        // Leaving for the menu destroys the level's SceneUIManager and brings up the menu's own
        // manager.
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.True(SceneUIManager.Instance == null);
        Assert.NotNull(Object.FindObjectOfType<MainMenuUIManager>());
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// An area at (x, y) tagged with a tutorial code, which the tutorial steps below use to name
    /// their targets.
    /// </summary>
    static T Tagged<T>(string name, string code, float x, float y) where T : Component
    {
        var t = Area<T>(name, x, y);
        t.gameObject.AddComponent<TutorialObject>().tutorialObjectCode = code;
        return t;
    }
    /// <summary>
    /// A tutorial step built inactive under the tutorial object, with a fade-in; it is only shown
    /// when Next switches to it.
    /// </summary>
    static T Step<T>(string name, GameObject tutorial) where T : Component
    {
        var g = Go(name, tutorial, false);
        g.AddComponent<CanvasGroupFadeInTween>();
        g.AddComponent<UITutorialGroup>();
        return g.AddComponent<T>();
    }
    /// <summary>
    /// Chains steps: the handler hides the current step and shows the following one.
    /// </summary>
    static UnityAction Next(Component from, Component to) => () => { from.gameObject.SetActive(false); to.gameObject.SetActive(true); };

    // The level's tutorial layer: a dialog (yes/no), then steps for a drag, a grab, a combine and a use.
    static UITutorialLayer Tutorial()
    {
        var layer = Go("TutorialLayer", null, false).AddComponent<UITutorialLayer>();
        var tut = layer.tutrialObj = Go("Tutorial", layer, false);
        var dialog = Go("TutorialDialog", tut);
        dialog.AddComponent<CanvasGroupFadeInTween>(); dialog.AddComponent<CanvasGroupFadeOutTween>();
        var drag = Step<UITutDragElement>("TutDrag", tut);
        drag.targetObjectCode = "LEVER";
        var grab = Step<UITutDragGetElement>("TutGrab", tut);
        grab.targetObjectCode = "ROPE";
        Go("TutGrabClick", grab).AddComponent<ExecutePointerClick>().targetObjectCode = "ROPE";
        var combine = Step<UITutCombineElement>("TutCombine", tut);
        combine.itemType1 = IT.SCENE1_ROPE; combine.itemType2 = IT.SCENE1_TREE_BRANCH;
        var use = Step<UITutUseElement>("TutUse", tut);
        use.targetObjectCode = "TREE"; use.itemType = IT.SCENE1_ROPE_AND_BRANCH;
        // No goes to the dialog's own handler; Yes hides the dialog and shows the drag step.
        Area<Button>("TutNo", 100, 0, dialog.transform).onClick.AddListener(dialog.AddComponent<UITutorialDialog>().OnNoClick);
        Area<Button>("TutYes", -100, 0, dialog.transform).onClick.AddListener(Next(dialog.transform, drag));
        drag.onBeginDrag.AddListener(Next(drag, grab));
        grab.onGrabItem.AddListener(Next(grab, combine));
        combine.onCombine.AddListener(Next(combine, use));
        use.onUse.AddListener(layer.DestroyTutorialObject);
        layer.gameObject.SetActive(true);
        return layer;
    }

    /// <summary>
    /// The first time, the tutorial shows and each player action moves it on one step until the use
    /// destroys it. With TUTORIAL_PASSED set it is removed after a frame without showing; with the
    /// state cleared, No fades it out and destroys it.
    /// </summary>
    [Fact]
    public void Job26_TutorialFirstTimeOnlyStepsFollowThePlayerNoSkipsIt()
    {
        Level();
        Inv.AddItem(IT.SCENE1_TREE_BRANCH);
        var rope = Prefab(IT.SCENE1_ROPE);
        rope.combinesWithType = IT.SCENE1_TREE_BRANCH; rope.resultItemType = IT.SCENE1_ROPE_AND_BRANCH;
        var lever = Tagged<DraggableItem>("Lever", "LEVER", 300, 200);
        Tagged<PointerClieckAreaGrabItem>("RopeArea", "ROPE", -300, 200).itemType = IT.SCENE1_ROPE;
        var tree = Tagged<ItemDropArea>("Tree", "TREE", 300, -200);
        tree.requestedItems = new[] { new ItemDropArea.RequestedItemInfo { requestedItemType = IT.SCENE1_ROPE_AND_BRANCH, onSuccessDropAction = new UnityEvent() } };
        bool used = false;
        tree.requestedItems[0].onSuccessDropAction.AddListener(() => used = true);

        var layer = Tutorial();
        Assert.True(layer.tutrialObj.activeSelf);
        // The passed state is already set while the tutorial is first showing, before any step is
        // done.
        Assert.True(SceneStateManager.Instance.GetSpecialState("TUTORIAL_PASSED"));
        Host.Run(0.6f);
        Host.Click(Find("TutYes")); Host.Frame();
        Assert.True(Find("TutDrag").activeSelf);
        Host.Drag(lever.gameObject, new Vector2(350, 200)); Host.Frame();
        Assert.True(Find("TutGrab").activeSelf);
        // A click on the step's forwarder reaches the area coded ROPE, so the rope is taken and
        // the grab event moves the tutorial on.
        Host.Click(Find("TutGrabClick")); Host.Frame(); // forwarded to the rope area
        Assert.True(Has(IT.SCENE1_ROPE));
        Assert.True(Find("TutCombine").activeSelf);
        Host.Click(Find("NewItemCloseButton")); Host.Run(0.6f);
        Host.Click(Inv.GetInventoryItem(IT.SCENE1_TREE_BRANCH).gameObject); Host.Frame();
        Host.Click(Inv.GetInventoryItem(IT.SCENE1_ROPE).gameObject); Host.Frame();
        Assert.True(Has(IT.SCENE1_ROPE_AND_BRANCH));
        Assert.True(Find("TutUse").activeSelf);
        // Clicking the use step uses the combined item on TREE: the drop's success action runs and
        // the item is consumed.
        Host.Click(Find("TutUse")); Host.Frame();
        Assert.True(used);
        Assert.False(Has(IT.SCENE1_ROPE_AND_BRANCH));
        Assert.True(layer.tutrialObj == null);

        var again = Tutorial(); // passed: not shown again
        Assert.False(again.tutrialObj.activeSelf);
        Host.Frame();
        Assert.True(again.tutrialObj == null);
        SceneStateManager.Instance.RemoveSpecialState("TUTORIAL_PASSED");
        layer = Tutorial();
        Assert.True(layer.tutrialObj.activeSelf);
        Host.Run(0.6f);
        // After No, the tutorial is still there 0.6 later and gone after 0.5 more, so its fade-out
        // ends between those points.
        Host.Click(Find("TutNo")); Host.Run(0.6f);
        Assert.False(layer.tutrialObj == null); // fading out
        Host.Run(0.5f);
        Assert.True(layer.tutrialObj == null);
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// The debug layer names the scene, adds every item prefab except the one given a journal type,
    /// and resets normal states, special states, or all progress. DebugStart loads its level on
    /// Alpha1 and ignores Escape.
    /// </summary>
    [Fact]
    public void Job27_DebugLayerAddsItemsResetsAndNamesSceneDebugStartLoads()
    {
        Level("Scene_4_1");
        string Shown() => Find("SceneNameText").GetComponent<Text>().text;
        Assert.Equal("Scene_4_1", Shown());
        Prefab(IT.SCENE10_NOTE_WITH_PASS).journalItemType = JournalItemType.PASSWORD_NOTE;
        Host.Click(Find("AddItemsButton")); Host.Frame();
        // With one prefab marked as a journal item, the count is one below the number of prefabs.
        Assert.Equal(Inv.itemPrefabs.Length - 1, Inv.Count); // every item but the journal one
        Assert.False(Has(IT.SCENE10_NOTE_WITH_PASS));

        Go("DebugStart").AddComponent<DebugStart>().levelName = "Scene_2_1";
        Host.Key(KeyCode.Escape); Host.Frame();
        Assert.Equal("Scene_4_1", Application.loadedLevelName);
        Host.Key(KeyCode.Alpha1); Host.Frame();
        Assert.Equal("Scene_2_1", Application.loadedLevelName);
        Assert.Equal("Scene_2_1", Shown());

        SceneStateManager.Instance.SetState("DOOR", true);
        SceneStateManager.Instance.SetSpecialState("GATE_OPEN");
        // The scene reset clears the normal state DOOR but keeps the special state and leaves the
        // inventory as it was.
        Host.Click(Find("ResetSceneButton")); Host.Frame();
        Assert.False(SceneStateManager.Instance.GetState("DOOR", out _));
        Assert.True(SceneStateManager.Instance.GetSpecialState("GATE_OPEN"));
        Host.Click(Find("ResetSpecialStatesButton")); Host.Frame();
        Assert.False(SceneStateManager.Instance.GetSpecialState("GATE_OPEN"));
        Assert.Equal(Inv.itemPrefabs.Length - 1, Inv.Count);

        // Two frames pass before the check: the reset returns to MainMenu with no profiles and
        // without the level's managers.
        Host.Click(Find("ResetProgressButton")); Host.Frame(); Host.Frame();
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Empty(ProfileManager.Instance.profiles);
        Assert.True(SceneUIManager.Instance == null && InventoryManager.Instance == null);
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// CloseInfoPopUp starts the fade at once; a new message during that fade brings the popup back
    /// to full alpha and gives it the full time again, 4.5 later still opaque and 1.6 after that
    /// inactive.
    /// </summary>
    [Fact]
    public void InfoPopUp_CloseFadesAtOnceNewMessageDuringFadeGetsItsTime()
    {
        Level();
        var ui = SceneUIManager.Instance; var info = ui.uiInfoPopUp;
        var sign = Area<PointerClickAreaShowText>("Sign", 300, 200);
        sign.messageKeys = new[] { "WRONG_ITEM_3" };
        Host.Click(sign.gameObject); Host.Frame();
        ui.CloseInfoPopUp(); Host.Run(0.5f);
        Assert.InRange(info.canvasGroup.alpha, 0.1f, 0.9f);
        Host.Click(sign.gameObject); Host.Frame(); // a single key shows every time
        Assert.Equal("Try something else.", info.messageText.text);
        Host.Run(4.5f);
        Assert.Equal(1f, info.canvasGroup.alpha);
        Host.Run(1.6f);
        Assert.False(info.gameObject.activeSelf);
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Shows A, B, A again and an uncoded zoomer: only A and B stack, without repeats. A zoomer
    /// target lacking a UIZoomer only warns, an item zoomer needs a zoomer canvas, and a carried
    /// item makes the zoomer area do nothing.
    /// </summary>
    [Fact]
    public void Zoomers_StackHasNoRepeatsOrUncodedCarriedItemBlocksAreaMissingPartsSkip()
    {
        Level();
        var ui = SceneUIManager.Instance;
        UIZoomer a = Zoomer<UIZoomer>(Go("A", null, false), "A"), b = Zoomer<UIZoomer>(Go("B", null, false), "B");
        a.Show(); b.Show(); a.Show(); Zoomer<UIZoomer>(Go("Plain", null, false), "").Show(); Host.Run(0.6f);
        Assert.Equal(new[] { a, b }, ui.openZoomers);
        b.Hide(); Host.Run(0.6f);
        Assert.Same(a, ui.zoomerInFocus);

        var area = Area<PointerClickAreaShowZoomer>("Crate", 300, 200);
        area.zoomerObject = Go("Box"); // no UIZoomer: a warning only
        Host.Click(area.gameObject); Host.Frame();
        Prefab(IT.SCENE10_NOTE_WITH_PASS).zoomerPrefab = b.gameObject;
        // This test adds no ZoomerCanvas, so the note's zoomer prefab is not opened and the stack
        // keeps only A.
        Inv.AddItem(IT.SCENE10_NOTE_WITH_PASS, true, true); // no zoomer canvas: none opens
        Assert.Equal(new[] { a }, ui.openZoomers);

        area.zoomerObject = b.gameObject;
        Inv.AddItem(IT.SCENE1_ROPE);
        var rope = Inv.GetInventoryItem(IT.SCENE1_ROPE);
        Host.Click(rope.gameObject); Host.Frame();
        // With the rope carried, the area does not open B, the status stays ITEM_SELECTED and the
        // rope stays on the items layer.
        Host.Click(area.gameObject); Host.Frame(); // carrying: neither opens nor drops the item
        Assert.False(b.gameObject.activeSelf);
        Assert.Equal(SceneUIStatus.ITEM_SELECTED, ui.sceneStatus);
        Assert.Same(ui.itemsLayerObject.transform, rope.transform.parent);
        Assert.Empty(Debug.errors);
    }
}
