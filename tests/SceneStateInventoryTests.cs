/*
 * Drives whole game runs through Host and asserts on what the player and the save would see. Each
 * test starts with Play, which resets Host, starts at the main menu with a fresh profile and loads
 * a level. The test then clicks, drags and steps frames, and checks scene objects, the profile's
 * JSON fields, OneShots, the cursor texture and Debug.errors. Within one test the manager
 * singletons and PlayerPrefs carry over between loads, and these tests check that behaviour on
 * purpose.
 */
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static Stage;

public class SceneStateInventoryTests
{
    /// <summary>
    /// Kept as an Action so the same base level can be built inside Play's builder and inside
    /// scenes a test registers on its own, as Scene_B in Job13.
    /// </summary>
    static readonly Action Level = Scenes.Level;

    // A new run from the menu with a NORMAL-mode profile (as its name and mode panels make it), then `scene`: a level
    // as example/ builds it, plus the objects `build` adds.
    static void Play(string scene, Action build)
    {
        // Reset comes first so the scene registrations and singletons from an earlier test are
        // gone before Scenes.Register adds the scenes again.
        Host.Reset(); Debug.quiet = true; Scenes.Register();
        // Registering the same name again replaces its builder, so every test gets its own Scene_A
        // contents on top of the shared level.
        Host.Register(scene, () => { Level(); build(); });
        Host.Start("MainMenu"); Host.Frame();
        ProfileManager.Instance.AddNewPlayer("Ann");
        ProfileManager.Instance.SetGameMode(GameMode.NORMAL);
        Load(scene);
    }
    /// <summary>
    /// Two frames are needed: after the first, loadedLevelName already names the new scene, but
    /// sceneCode only changes after the second (see Job13).
    /// </summary>
    static void Load(string scene) { Application.LoadLevel(scene); Host.Frame(); Host.Frame(); }
    static SceneStateManager State => SceneStateManager.Instance;
    static Profile Prof => ProfileManager.Instance.currentProfile;

    [Fact]
    public void Job12_SceneStateRestoresObjectsAndSpecialStates()
    {
        var creak = new AudioClip("creak", 1);
        Play("Scene_A", () =>
        {
            // ApplyLastStatus stores the door's active flag under DOOR in the current scene's
            // state.
            var door = Area<ApplyLastStatus>("Door"); door.objectCode = "DOOR";
            var lamp = new GameObject("Lamp");
            var sw = Area<ApplySpecialStatus>("Switch"); sw.specialStateCode = "LIGHT_ON";
            // The lamp follows LIGHT_ON: shown when the special state is present, hidden when it
            // is missing.
            sw.onSpecialStatePresent.AddListener(() => lamp.SetActive(true));
            sw.onSpecialStateMiss.AddListener(() => lamp.SetActive(false));
            sw.gameObject.AddComponent<SetSpecialStatus>().specialStateCode = "LIGHT_ON";
            var remove = sw.gameObject.AddComponent<RemoveSpecialStatus>(); remove.specialStateCode = "LIGHT_ON";
            sw.gameObject.AddComponent<SaveHint>().hintKey = "HINT_LIGHT";
            var watch = door.gameObject.AddComponent<OnEnableElement>();
            // SetSpecialState with an argument sets that code (DOOR_SHUT) instead of the
            // component's own LIGHT_ON, so hiding the door records DOOR_SHUT.
            watch.onDisableElement.AddListener(() => sw.GetComponent<SetSpecialStatus>().SetSpecialState("DOOR_SHUT"));
            watch.onEnableElement.AddListener(() => remove.RemoveSpecialState("DOOR_SHUT"));
            // The sound plays once per profile: CREAK_PLAYED is set when it plays, and the clip is
            // not played again on later visits.
            var once = Area<PlaySoundOnce>("Creak"); once.audioClip = creak; once.specialKey = "CREAK_PLAYED"; once.volume = 0.5f;
            Area<ItemSign>("Sign");
        });
        // The scene code is the scene name in upper case, so Scene_A becomes SCENE_A.
        Assert.Equal("SCENE_A", State.sceneCode);
        Assert.Equal("Scene_A", Prof.currentSceneName);
        Assert.Contains("Scene_A", PlayerPrefs.GetString("game_info"));
        // On the first visit LIGHT_ON is missing, so the miss event has hidden the lamp. The sign
        // is shown in NORMAL mode.
        Assert.True(Find("Door").activeSelf && Find("Sign").activeSelf && !Find("Lamp").activeSelf);
        Assert.Equal(0.35f, OneShots.Single(s => s.clip == creak).volume, 4); // 0.5 at the default sound level 0.7
        Assert.True(State.GetSpecialState("CREAK_PLAYED"));

        // The puzzle shuts the door and lights the lamp; then the player leaves and comes back (EXPERT by now).
        Find("Door").SetActive(false);
        // The call with no argument sets the component's own LIGHT_ON.
        Find("Switch").GetComponent<SetSpecialStatus>().SetSpecialState();
        Find("Switch").GetComponent<SaveHint>().SaveHintKey();
        // Only ApplyLastStatus objects are written to the scene JSON. Special states such as
        // DOOR_SHUT go to a separate list.
        Assert.Equal("{\"DOOR\":false}", Prof.GetSceneStateJSON("SCENE_A"));
        // The mode is changed on the profile directly, with no menu, so the reload below shows how
        // the sign reacts to EXPERT.
        Prof.gameMode = GameMode.EXPERT;
        Load("Scene_B");
        // Reading an unknown special state returns false.
        Assert.False(State.GetSpecialState("NOPE"));
        Load("Scene_A");
        // GetState returns true because DOOR is stored, and its out value gives the stored flag,
        // false.
        Assert.True(State.GetState("DOOR", out bool open) && !open);
        Assert.False(Find("Door").activeSelf);
        Assert.True(Find("Lamp").activeSelf);
        // The sign that was shown in NORMAL mode is hidden now that the profile is EXPERT.
        Assert.False(Find("Sign").activeSelf);
        // Still one creak in total, because CREAK_PLAYED survived the trip to Scene_B.
        Assert.Single(OneShots, s => s.clip == creak);
        Assert.True(State.GetSpecialState("LIGHT_ON") && State.GetSpecialState("HINT_LIGHT") && State.GetSpecialState("DOOR_SHUT"));

        // Showing the door again fires onEnableElement, which removes DOOR_SHUT.
        Find("Door").SetActive(true);
        Find("Switch").GetComponent<RemoveSpecialStatus>().RemoveSpecialState();
        Find("Switch").GetComponent<SaveHint>().RemoveHintKey();
        // Of the four special states set above, only CREAK_PLAYED is left.
        Assert.Equal("[\"CREAK_PLAYED\"]", Prof.specialStatesJSON);
        Assert.Equal("{\"DOOR\":true}", Prof.GetSceneStateJSON("SCENE_A"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job13_TransitPlaysSoundLoadsSceneKeepsManagersAndState()
    {
        // The transit area sits at (-300, 100) so that Host.Click on it reaches it. isIndoor picks
        // the indoor sound.
        Play("Scene_A", () => { var t = Area<PointerClickAreaTransit>("ToB", -300, 100); t.sceneName = "Scene_B"; t.isIndoor = true; });
        Host.Register("Scene_B", () =>
        {
            Level();
            var gen = Area<FieldGeneratorElement>("Generator", 0, 100);
            // Every object the generator refers to is given, including the toggle with an Image,
            // before Transit can be clicked.
            gen.onText = new GameObject("On"); gen.offText = new GameObject("Off");
            gen.anomalyAnim = new GameObject("Anomaly");
            gen.generatorToggle = new GameObject("GenToggle", typeof(Image)).AddComponent<Toggle>();
            gen.sceneName = "Scene_A"; gen.objectCode = "GENERATOR"; gen.specStatus = "GENERATOR_SEEN";
            // GoA calls Transit on the generator, so leaving Scene_B goes through the generator's
            // own transit.
            Area<Button>("GoA", 0, -100).onClick.AddListener(gen.Transit);
        });
        // The four managers are captured before the load, to check afterwards that the very same
        // instances are still in use.
        var keep = new Component[] { ProfileManager.Instance, InventoryManager.Instance, SceneUIManager.Instance, SoundManager.Instance };
        // One frame after the click the indoor sound has played and the level name is Scene_B. The
        // scene code only follows on the next frame.
        Host.Click(Find("ToB")); Host.Frame();
        Assert.Equal("indoor", OneShots.Last().clip.name);
        Assert.Equal("Scene_B", Application.loadedLevelName);
        Host.Frame();
        Assert.Equal("SCENE_B", State.sceneCode);
        Assert.Equal("Scene_B", Prof.currentSceneName);
        Assert.Equal(keep, new Component[] { ProfileManager.Instance, InventoryManager.Instance, SceneUIManager.Instance, SoundManager.Instance });
        // The new scene's level does not leave a second InventoryManager behind.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<InventoryManager>());

        // The generator's transit plays the outdoor sound and sets the cursor back to POINTER.
        Host.Click(Find("GoA")); Host.Frame(); Host.Frame();
        Assert.Equal("outdoor", OneShots.Last().clip.name);
        Assert.Equal("POINTER", Cursor.texture.name);
        Assert.Equal("SCENE_A", State.sceneCode);
        // Object states are kept per scene code, so GENERATOR is not found while SCENE_A is
        // current. GENERATOR_SEEN is a special state and is found from any scene.
        Assert.False(State.GetState("GENERATOR", out _));
        Assert.True(State.GetSpecialState("GENERATOR_SEEN"));
        Host.Click(Find("ToB")); Host.Frame(); Host.Frame();
        // Back in Scene_B, GENERATOR is stored as on, as Transit saved it when leaving.
        Assert.True(State.GetState("GENERATOR", out bool on) && on);
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Names of the bar's item objects in child order. The newest item is first (index 0).
    /// </summary>
    static string[] Bar() => Enumerable.Range(0, Find("ItemsList").transform.childCount).Select(i => Find("ItemsList").transform.GetChild(i).name).ToArray();

    [Fact]
    public void Job14_InventoryGivesGrabsSavesComesBackAndScrolls()
    {
        Play("Scene_A", () =>
        {
            var give = Area<GiveItem>("RopeSpot", -300, 100); give.itemType = ItemType.SCENE1_ROPE;
            give.gameObject.AddComponent<Button>().onClick.AddListener(give.Give);
            var branch = Area<PointerClieckAreaGrabItem>("Branch", -100, 100); branch.itemType = ItemType.SCENE1_TREE_BRANCH;
            branch.onItemGrabbed.AddListener(() => branch.gameObject.SetActive(false));
        });
        // Giving the rope adds a clone to the bar, opens the new-item popup with its name, saves
        // the inventory and plays the grab sound.
        Host.Click(Find("RopeSpot")); Host.Frame();
        Assert.Equal(new[] { "SCENE1_ROPE(Clone)" }, Bar());
        Assert.True(Find("NewItem").activeSelf);
        Assert.Equal("SCENE1_ROPE", Find("NewItemName").GetComponent<Text>().text);
        Assert.Equal("[2]", Prof.inventoryJSON);
        Assert.Equal("grab", OneShots.Last().clip.name);
        // The popup is closed before the next click on the scene.
        Host.Click(Find("NewItemCloseButton")); Host.Frame();
        Host.Click(Find("Branch")); Host.Frame();
        Assert.Equal("SCENE1_TREE_BRANCH(Clone)", Bar()[0]);
        Assert.False(Find("Branch").activeSelf);
        // The profile appends in order of gain (rope, then branch), while the bar shows the branch
        // first.
        Assert.Equal("[2,1]", Prof.inventoryJSON);
        // After 0.6 s the bar has come to rest at y 0.
        Host.Run(0.6f);
        Assert.Equal(0, Find("InventoryBar").transform.localPosition.y, 3);

        foreach (var t in new[] { ItemType.SCENE2_SMALL_FOUNTAIN_SECTION, ItemType.SCENE3_LEAFLET_PAGE, ItemType.SCENE4_SMALL_CHAINSAW, ItemType.SCENE5_PLIERS })
            InventoryManager.Instance.AddItem(t);
        // Six items fit in the bar without scrolling. The seventh shows both scroll buttons.
        Assert.False(Find("ScrollRightButton").activeSelf);
        InventoryManager.Instance.AddItem(ItemType.SCENE6_PICKLOCK);
        Assert.True(Find("ScrollLeftButton").activeSelf && Find("ScrollRightButton").activeSelf);
        var scroll = Find("ItemsScroll").GetComponent<ScrollRect>();
        Host.Click(Find("ScrollRightButton")); Host.Frame(); Host.Frame();
        // Scrolling takes time: two frames after the click the position is still between the ends,
        // and after a further second it reaches 1.
        Assert.InRange(scroll.horizontalNormalizedPosition, 0.1f, 0.9f);
        Host.Run(1);
        Assert.Equal(1, scroll.horizontalNormalizedPosition);
        Host.Click(Find("ScrollLeftButton")); Host.Run(1);
        Assert.Equal(0, scroll.horizontalNormalizedPosition);

        // The next load saves the profile; a new run restores the bar in the same order, without the popup.
        var bar = Bar();
        Load("Scene_B");
        // keepPrefs keeps PlayerPrefs, so the new run can only get its inventory back from the
        // saved profile.
        Host.Reset(keepPrefs: true); Debug.quiet = true; Scenes.Register();
        Host.Start("MainMenu"); Host.Frame();
        Load("Scene_B");
        // The bar is rebuilt in the same order, without the new-item popup, and still scrolls with
        // seven items.
        Assert.Equal(bar, Bar());
        Assert.False(Find("NewItem").activeSelf);
        Assert.True(Find("ScrollRightButton").activeSelf);
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// The bar object of the held item of type t. Clicking it picks the item up.
    /// </summary>
    static GameObject Held(ItemType t) => InventoryManager.Instance.GetInventoryItem(t).gameObject;
    const ItemType Rope = ItemType.SCENE1_ROPE, Branch = ItemType.SCENE1_TREE_BRANCH, Note1 = ItemType.SCENE10_NOTE_PART_1, Note2 = ItemType.SCENE7_NOTE_PART_2;

    // The game's pairs (each item names its partner): rope + branch, and the two note halves, whose
    // result is the password note, a journal entry.
    static void Pairs()
    {
        foreach (var (a, b, r) in new[] { (Rope, Branch, ItemType.SCENE1_ROPE_AND_BRANCH), (Note2, Note1, ItemType.SCENE10_NOTE_WITH_PASS) })
        {
            // Each prefab names the other as its partner and both name the same result, so the two
            // can be combined in either order.
            Prefab(a).combinesWithType = b; Prefab(b).combinesWithType = a;
            Prefab(a).resultItemType = Prefab(b).resultItemType = r;
        }
        // Giving the result a journal type makes it a journal entry and not a bar item (see the
        // end of Job15).
        Prefab(ItemType.SCENE10_NOTE_WITH_PASS).journalItemType = JournalItemType.PASSWORD_NOTE;
        var page = Host.Prefab("PasswordNotePage");
        page.AddComponent<UIJournalItem>().journalItemType = JournalItemType.PASSWORD_NOTE;
        Find("Journal").GetComponent<UIJournal>().journalPrefabs = new[] { page };
        foreach (var t in new[] { Rope, Branch, Note1, Note2 }) InventoryManager.Instance.AddItem(t, false);
    }

    [Fact]
    public void Job15_CarryPutBackAndCombine()
    {
        Play("Scene_A", () => { });
        Pairs();
        GameObject rope = Held(Rope), list = Find("ItemsList");
        int fired = 0;
        // One listener on each of the two items. The test expects one call in total, not one from
        // each side.
        foreach (var t in new[] { Rope, Branch }) InventoryManager.Instance.GetInventoryItem(t).onCombineSuccess.AddListener(() => fired++);
        Host.Click(rope); Host.Frame();
        Assert.Equal(SceneUIStatus.ITEM_SELECTED, SceneUIManager.Instance.sceneStatus);
        Assert.Equal(Find("ItemsLayer").transform, rope.transform.parent);
        Assert.Equal("POINTER_USE", Cursor.texture.name);
        // The carried item stops blocking raycasts, so clicks pass through it to whatever lies
        // beneath.
        Assert.False(rope.GetComponent<CanvasGroup>().blocksRaycasts);
        Host.MoveTo(new Vector2(200, 150)); Host.Frame();
        Assert.Equal(new Vector3(200, 150, 0), rope.transform.position);
        // Elsewhere: put back first in the bar.
        Host.Click(new Vector2(-300, 100)); Host.Frame();
        Assert.Equal(list.transform, rope.transform.parent);
        Assert.Equal(rope.transform, list.transform.GetChild(0));
        Assert.Equal(SceneUIStatus.NONE, SceneUIManager.Instance.sceneStatus);
        Assert.Equal("POINTER", Cursor.texture.name);
        // Mistake: an item that is not its partner leaves both as they are, the rope still carried.
        Host.Click(rope); Host.Frame();
        Host.Click(Held(Note1)); Host.Frame();
        // A wrong item leaves all four items in place.
        Assert.Equal(4, InventoryManager.Instance.Count);
        Assert.Equal(Find("ItemsLayer").transform, rope.transform.parent);
        // Two frames pass before both halves are removed and the result appears first in the bar,
        // with the popup showing its name.
        Host.Click(Held(Branch)); Host.Frame(); Host.Frame();
        Assert.False(InventoryManager.Instance.HasItem(Rope) || InventoryManager.Instance.HasItem(Branch));
        Assert.Equal("SCENE1_ROPE_AND_BRANCH(Clone)", list.transform.GetChild(0).name);
        Assert.Equal("SCENE1_ROPE_AND_BRANCH", Find("NewItemName").GetComponent<Text>().text);
        Assert.Equal(1, fired);
        Assert.Equal(SceneUIStatus.NONE, SceneUIManager.Instance.sceneStatus);
        Assert.Equal("POINTER", Cursor.texture.name);

        Host.Click(Find("NewItemCloseButton")); Host.Frame();
        // Note2 is carried onto Note1. The result has a journal type, so it goes to the journal,
        // the bar keeps only the rope-and-branch item, and the profile's journal and inventory are
        // both saved.
        Host.Click(Held(Note2)); Host.Frame();
        Host.Click(Held(Note1)); Host.Frame();
        Assert.Equal(new[] { "SCENE1_ROPE_AND_BRANCH(Clone)" }, Bar());
        Assert.True(SceneUIManager.Instance.JournalHasItem(JournalItemType.PASSWORD_NOTE));
        Assert.True(Find("JournalNewAnim").activeSelf);
        Assert.Equal("[1]", Prof.journalJSON);
        Assert.Equal("[3]", Prof.inventoryJSON);
        Assert.Empty(Debug.errors);
    }

    static ItemDropArea.RequestedItemInfo Wants(ItemType t, params string[] keys) =>
        new ItemDropArea.RequestedItemInfo { requestedItemType = t, failMessageKeys = keys, onSuccessDropAction = new UnityEvent() };

    [Fact]
    public void Job16_DropAreasTakeItemsAndDraggedObjects()
    {
        int used = 0;
        Play("Scene_A", () =>
        {
            var area = Area<ItemDropArea>("Lock", -300, 150);
            area.requestedItems = new[] { Wants(Rope) };
            area.requestedItems[0].onSuccessDropAction.AddListener(() => used++);
            area.failRequestedItems = new[] { Wants(Branch, "TOO_SHORT", "STILL_TOO_SHORT") };
            var desk = new GameObject("Desk").AddComponent<AllDropAreaElement>();
            var paper = Area<DraggableItem>("Paper", 300, 150).gameObject;
            var note = Area<DraggableItem>("NotePiece", 150, 150).gameObject;
            desk.refs = new[] { paper, note };
            var slot = Area<NoteDropAreaElement>("Slot", -200, -180); slot.transform.SetParent(desk.transform);
            slot.droppedObject = note; slot.itemType = Note1;
            // Each drop hides its object and asks the desk to check whether it should hide.
            slot.onDrop.AddListener(() => { note.SetActive(false); desk.CheckHide(); });
            var tray = Area<PaperDropAreaElement>("Tray", 200, -180); tray.transform.SetParent(desk.transform);
            tray.droppedObject = paper; tray.itemType = ItemType.SCENE3_LEAFLET_PAGE;
            tray.onDrop.AddListener(() => { paper.SetActive(false); desk.CheckHide(); });
        });
        foreach (var t in new[] { Rope, Branch, Note2 }) InventoryManager.Instance.AddItem(t, false);
        // Clicks the lock with whatever is carried and returns the message it shows.
        string Use() { Host.Click(Find("Lock")); Host.Frame(); return Find("InfoText").GetComponent<Text>().text; }
        // The click on an empty spot first puts back any carried item. Then t is picked up.
        void Carry(ItemType t) { Host.Click(new Vector2(-300, -200)); Host.Frame(); Host.Click(Held(t)); Host.Frame(); }

        // The one extra frame lets the lock finish taking the rope.
        Carry(Rope); Use(); Host.Frame();
        Assert.Equal(1, used);
        Assert.False(InventoryManager.Instance.HasItem(Rope));
        Assert.Equal(SceneUIStatus.NONE, SceneUIManager.Instance.sceneStatus);
        Carry(Branch);
        // A failed use leaves the branch carried. Its two messages are shown in turn and start
        // over on the third use.
        Assert.Equal(new[] { "TOO_SHORT", "STILL_TOO_SHORT", "TOO_SHORT" }, new[] { Use(), Use(), Use() });
        Carry(Note2);
        // Note2 is in neither list, so the lock falls back to general messages, shown in turn and
        // starting over after three.
        Assert.Equal(new[] { "That does not work here.", "That is not the right item.", "Try something else.", "That does not work here." },
            new[] { Use(), Use(), Use(), Use() });
        Assert.Equal(1, used);
        // Failed uses never remove the item.
        Assert.True(InventoryManager.Instance.HasItem(Branch) && InventoryManager.Instance.HasItem(Note2));

        // Dragged objects: the paper is not the slot's object; each lands on its own area; the desk goes when both have.
        Host.Click(new Vector2(-300, -200)); Host.Frame();
        // The paper is dropped on the slot for the note piece, so it stays visible and no Note1 is
        // given.
        Host.Drag(Find("Paper"), new Vector2(-200, -180)); Host.Frame();
        Assert.True(Find("Paper").activeSelf);
        Assert.False(InventoryManager.Instance.HasItem(Note1));
        Host.Drag(Find("Paper"), new Vector2(200, -180)); Host.Frame();
        Assert.True(InventoryManager.Instance.HasItem(ItemType.SCENE3_LEAFLET_PAGE));
        // The desk stays while the note piece is still showing.
        Assert.True(Find("Desk").activeSelf);
        Host.Drag(Find("NotePiece"), new Vector2(-200, -180)); Host.Frame();
        Assert.True(InventoryManager.Instance.HasItem(Note1));
        // Both of the desk's objects are now hidden, so CheckHide hides the desk.
        Assert.False(Find("Desk").activeSelf);
        Assert.Equal("POINTER", Cursor.texture.name);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Rules_StateKeptUnderHiddenParentInitialStateSpecialsOnceMenuNoResumePoint()
    {
        Play("Scene_A", () =>
        {
            var room = new GameObject("Room");
            Area<ApplyLastStatus>("Door").objectCode = "DOOR";
            // The door is a child of Room. Hiding Room below leaves the door's own active flag as
            // it was.
            Find("Door").transform.SetParent(room.transform);
            var key = Area<ApplyLastStatus>("Key"); key.objectCode = "KEY"; key.initialState = false;
        });
        // initialState false keeps the key hidden on a first visit, when nothing is stored for it.
        Assert.False(Find("Key").activeSelf);
        Find("Room").SetActive(false);
        // Setting X twice stores it once, and removing Y, which was never set, changes nothing.
        State.SetSpecialState("X"); State.SetSpecialState("X"); State.RemoveSpecialState("Y");
        Assert.Equal("[\"X\"]", Prof.specialStatesJSON);
        Load("MainMenu");
        // Loading the main menu does not replace the scene to resume from.
        Assert.Equal("Scene_A", Prof.currentSceneName);
        Load("Scene_A");
        // The door is still active after the reload, since hiding its parent did not change its
        // own flag.
        Assert.True(Find("Door").activeSelf);
        // The key was never stored as shown, so it keeps its initial state.
        Assert.False(Find("Key").activeSelf);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Rules_InventoryRepeatsNoPrefabQuietGiveEmptyUseScrollClickAndRequestedFirst()
    {
        Play("Scene_A", () =>
        {
            var give = Area<GiveItem>("Quiet", 300, 150); give.itemType = Rope; give.saveInventory = false;
            give.gameObject.AddComponent<Button>().onClick.AddListener(give.Give);
            var area = Area<ItemDropArea>("Lock", -300, 150);
            area.requestedItems = new[] { Wants(Branch) };
            area.failRequestedItems = new[] { Wants(Branch, "NEVER") };
        });
        var im = InventoryManager.Instance;
        Host.Click(Find("Quiet")); Host.Frame();
        // With saveInventory off, the item is held but no popup opens and nothing is written to
        // inventoryJSON.
        Assert.True(im.HasItem(Rope) && !Find("NewItem").activeSelf && Prof.inventoryJSON == null);
        // Adding a held item again, adding NONE, and removing an item not held all leave the bar
        // as it was.
        im.AddItem(Rope); im.AddItem(ItemType.NONE); im.RemoveItem(Branch);
        Assert.Equal(new[] { "SCENE1_ROPE(Clone)" }, Bar());
        Assert.False(Find("NewItem").activeSelf);
        Host.Click(Find("Lock")); Host.Frame();
        // Clicking the lock with nothing carried shows no message.
        Assert.False(Find("InfoPopUp").activeSelf);

        // A click while the bar scrolls does not put the carried item back.
        foreach (var t in Enum.GetValues<ItemType>().Skip(1).Take(7)) im.AddItem(t, false);
        // Only one frame is stepped, so the bar is still scrolling when the next clicks come.
        Host.Click(Find("ScrollRightButton")); Host.Frame();
        Host.Click(Held(Branch)); Host.Frame();
        Host.Click(new Vector2(-300, -200)); Host.Frame();
        Assert.Equal(SceneUIStatus.ITEM_SELECTED, SceneUIManager.Instance.sceneStatus);
        Host.Click(Find("Lock")); Host.Frame();
        // Branch is in both the requested and the failing list. The requested entry is checked
        // first, so the branch is taken and no message shows.
        Assert.False(im.HasItem(Branch));
        Assert.False(Find("InfoPopUp").activeSelf);
        Assert.Empty(Debug.errors);
    }
}
