/*
 * Drives the later puzzle and set-piece components through xunit facts. Each fact builds its
 * objects inside Stage.Load with the Stage helpers (Go, Add, Btn, Managers, Zoomer) and wires
 * their UnityEvents as a scene would. It then drives them with clicks, drags, frames and simulated
 * seconds from Host, and asserts on which objects are active, popup text, special states and
 * counted event raises. The helpers below read and set SceneStateManager special states, treat
 * input as on whenever an EventSystem is current, read the info popup, and check the Debug error
 * list, which every fact checks last. DropArea and Use pair up: one builds a single-item drop
 * target, the other brings the item and drops it there.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Stage;

// Jobs 40-50: the later puzzles and set pieces, each built as its scene holds it.
public class PathMachineAndSetPieceTests
{
    /// <summary>
    /// Builds count objects named G0, G1 and so on under p, all active or all inactive. Names
    /// repeat across calls, so callers keep the returned array and reach objects by index.
    /// </summary>
    static GameObject[] Gos(int count, Component p = null, bool on = true) => Enumerable.Range(0, count).Select(i => Go("G" + i, p, on)).ToArray();
    static bool Spec(string code) => SceneStateManager.Instance.GetSpecialState(code);
    static void SetSpec(string code) => SceneStateManager.Instance.SetSpecialState(code);
    /// <summary>
    /// Components that block input during an animation are checked through this: input counts as
    /// off exactly when EventSystem.current is null.
    /// </summary>
    static bool InputOn() => EventSystem.current != null;
    /// <summary>
    /// Returns null while the popup object is inactive, so comparing the result to a key also
    /// proves the popup is showing.
    /// </summary>
    static string Popup() => SceneUIManager.Instance.uiInfoPopUp.gameObject.activeSelf ? SceneUIManager.Instance.uiInfoPopUp.messageText.text : null;
    /// <summary>
    /// On failure the message lists every logged error, one per line.
    /// </summary>
    static void NoErrors() => Assert.True(Debug.errors.Count == 0, string.Join("\n", Debug.errors));

    // An ItemDropArea that takes item t; it lies apart at (400, 300) so a pointer there hits it.
    static ItemDropArea DropArea(ItemType t, UnityAction success)
    {
        var area = Add<ItemDropArea>("DropArea");
        // The Image gives the area a graphic for the pointer to hit.
        area.gameObject.AddComponent<Image>();
        area.transform.localPosition = new Vector3(400, 300, 0);
        // The area asks for one item with no fail messages; the success event is created here so
        // the listener can be added on the next line.
        area.requestedItems = new[] { new ItemDropArea.RequestedItemInfo { requestedItemType = t, failMessageKeys = new string[0], onSuccessDropAction = new UnityEvent() } };
        area.requestedItems[0].onSuccessDropAction.AddListener(success);
        return area;
    }

    // The player clicks the item in the bar (taken there first if missing), then the area with it.
    static void Use(ItemType t, Component area)
    {
        // Adds the item only when it is missing, so an item already in the bar is not added twice;
        // a frame then passes before its bar entry is looked up.
        if (!Has(t)) InventoryManager.Instance.AddItem(t);
        Host.Frame();
        Click(InventoryManager.Instance.GetInventoryItem(t));
        Click(area);
    }

    [Fact]
    public void Job40_FingerConsole_WinsOnlyWithTheMirrorAndTheHiddenFinger()
    {
        // The whole scene is built twice, first with the mirror hidden and then shown; only the
        // run with the mirror is expected to win.
        foreach (bool mirror in new[] { false, true })
        {
            ConsoleElement con = null; Toggle[] fingers = null; int wins = 0;
            Stage.Load(() =>
            {
                Managers(true);
                var zoomer = Zoomer<UIZoomer>(Go("Zoomer"));
                con = Add<ConsoleElement>("Console", zoomer);
                con.gameObject.AddComponent<CanvasGroup>();
                con.uiZoomer = zoomer;
                con.lightRed = Go("Red", con, false); con.lightGreen = Go("Green", con, false);
                // The four mirror fingers start hidden; the mirror object is active only in the
                // second run.
                con.mirrorFingers = Gos(4, con, false); con.mirrorObject = Go("Mirror", con, mirror);
                con.animatorHand = Add<Animator>("Hand", con); con.animatorMirror = Add<Animator>("MirrorAnim", con);
                // A win is counted through the gate-animation end event.
                con.onGateAnimationEnd.AddListener(() => wins++);
                var group = Add<ToggleGroup>("Buttons", con);
                con.resetConsole = Add<Toggle>("Reset", group);
                // Reset starts on and shares the group with the fingers; after each wrong pick the
                // fact expects it to be on again.
                con.resetConsole.isOn = true; con.resetConsole.group = group;
                fingers = Enumerable.Range(1, 4).Select(i =>
                {
                    var b = Add<ConsoleButtonElement>("Finger" + i, group);
                    // Buttons carry idx 1 to 4, so fingers[0] is idx 1; each button's click event
                    // runs the console's win check.
                    b.idx = i; b.onButtonIsClick.AddListener(con.CheckWinCondition);
                    var t = b.gameObject.AddComponent<Toggle>();
                    t.group = group; t.onValueChanged.AddListener(b.ObValueChange);
                    return t;
                }).ToArray();
            });
            // Disabling and enabling twice runs the console's enable path twice; afterwards
            // exactly one mirror finger must show with the mirror and none without it.
            for (int k = 0; k < 2; k++) { con.gameObject.SetActive(false); con.gameObject.SetActive(true); } // the console shown again
            Assert.Equal(mirror ? 1 : 0, con.mirrorFingers.Count(f => f.activeSelf));
            // Each pick runs the art's clips: the mirror's end, the hand's, its retract and the mirror's return.
            for (int round = 0; round < 4 && wins == 0; round++)
            {
                // FindIndex gives -1 when no mirror finger is visible, which only happens in the
                // run without the mirror, where the value is not used.
                int shown = System.Array.FindIndex(con.mirrorFingers, f => f.activeSelf);
                // Without the mirror, round r clicks fingers[r], so all four are tried. With it,
                // round 0 clicks the one after the shown finger and later rounds click the shown
                // one; for example, shown 2 gives fingers[3] first, then fingers[2].
                Click(fingers[!mirror ? round : round > 0 ? shown : (shown + 1) % 4]);
                // A pick blocks input until the clips end.
                Assert.False(InputOn());
                // The clip-end messages are sent by hand: mirror end first (with the mirror), then
                // hand end.
                if (mirror) con.gameObject.SendMessage("EndMirrorAnimation");
                con.gameObject.SendMessage("EndHandAnimation");
                // A winning pick skips the failure checks below.
                if (wins > 0) break;
                Assert.True(con.lightRed.activeSelf);
                // After 2.1 seconds the hand is expected to be retracting, which shows as a
                // negative IsClickInt.
                Host.Run(2.1f);
                Assert.True(con.animatorHand.ints["IsClickInt"] < 0);
                // Retract end, then the mirror's return; afterwards input is back, Reset is on and
                // the red light is off.
                con.gameObject.SendMessage("EndHandAnimation");
                if (mirror) con.gameObject.SendMessage("EndMirrorAnimation");
                Assert.True(InputOn() && con.resetConsole.isOn && !con.lightRed.activeSelf);
            }
            // Without the mirror all four rounds fail and nothing is won; with it exactly one win.
            Assert.Equal(mirror ? 1 : 0, wins);
            Assert.Equal(mirror, con.lightGreen.activeSelf);
            NoErrors();
        }
    }

    [Fact]
    public void Job41_Untangle_CrossingsColourLinesAndAllDotsFreeWins()
    {
        // A layout of the fifteen dots with no crossing; they start round a circle, tangled.
        int[] free = { 50, -50, 0, 150, -50, 150, 50, 0, 50, -100, 200, -50, 200, -200, -200, 150, 150, 0, 150, 200, 200, -150, -100, 50, 200, 200, 200, 0, 50, -150 };
        DotsFrameElement frame = null; int wins = 0;
        Stage.Load(() =>
        {
            Managers(true);
            frame = Add<DotsFrameElement>("Frame");
            var line = Host.Prefab("Line");
            line.AddComponent<Image>(); line.AddComponent<LineElement>();
            frame.linePrefab = line; frame.lineGroup = Go("Lines", frame).transform;
            frame.redTint = new Color(1, 0, 0); frame.greenTint = Color.green;
            // One slot per dot. After a reset dot 0 is back at (200, 0), its circle start.
            frame.dotPositions = new Vector3[15];
            frame.onWinCondition.AddListener(() => wins++);
            frame.dots = Enumerable.Range(0, 15).Select(i =>
            {
                var d = Add<DotElement>("Dot" + i, frame);
                d.gameObject.AddComponent<Image>();
                // Dot i sits at angle i·24° on a radius of 200: dot 0 at (200, 0), dot 5 at 120°,
                // near (-100, 173.2).
                double a = i * 2 * System.Math.PI / 15;
                d.transform.localPosition = new Vector3((float)(200 * System.Math.Cos(a)), (float)(200 * System.Math.Sin(a)), 0);
                var drag = d.gameObject.AddComponent<DraggableItem>();
                // Crossings are rechecked on every drag move; only a drag end checks for a win.
                drag.onDragging.AddListener(frame.CheckIntersections);
                drag.onDragEnd.AddListener(frame.CheckWinCondition);
                return d;
            }).ToArray();
        });
        var lines = frame.lineGroup.GetComponentsInChildren<LineElement>();
        // The frame itself builds the 25 lines, and loading sets the first-time special state.
        Assert.True(lines.Length == 25 && Spec("SC12_LOCK_FIRST_TIME"));
        Assert.Equal("Move the dots so that no lines cross.", Popup());
        // At least one line starts crossing: off and tinted red.
        Assert.Contains(lines, l => !l.isOn && l.GetComponent<Image>().color.r == 1);
        for (int i = 0; i < 15; i++)
        {
            // The check runs before each drag, so after the fourteenth drop there must still be no
            // win; only the fifteenth completes the layout.
            Assert.Equal(0, wins); // dropped while lines still cross: no win
            // free holds x, y pairs, so dot i is dropped at (free[2i], free[2i+1]); dot 0 goes to
            // (50, -50).
            Host.Drag(frame.dots[i].gameObject, new Vector2(free[2 * i], free[2 * i + 1]));
            Host.Frame();
        }
        Assert.Equal(1, wins);
        Assert.All(lines, l => Assert.Equal(Color.green, l.GetComponent<Image>().color));
        // The reset puts the dots back on the circle and lines cross again.
        frame.ResetPuzzle();
        Assert.Equal(new Vector2(200, 0), frame.dots[0]._rectTransform.anchoredPosition);
        Assert.Contains(lines, l => !l.isOn);
        NoErrors();
    }

    [Fact]
    public void Job42_HexPath_LightingEveryHexFromNeighbourToNeighbourWins()
    {
        UIZoomer zoomer = null; PuzzlesElement puzzles = null; HexElement[] hex = null; Slider slider = null; int wins = 0, slid = 0;
        Stage.Load(() =>
        {
            Managers(true);
            zoomer = Zoomer<UIZoomer>(Go("Zoomer", null, false));
            puzzles = Add<PuzzlesElement>("Puzzles", zoomer);
            var field = puzzles.hexFieldElement = Add<HexFieldElement>("Field", zoomer);
            puzzles.uiZoomer = field.uiZoomer = zoomer;
            puzzles.cubesObject = Go("Cubes", zoomer, false);
            puzzles.onSlideEnd.AddListener(() => slid++);
            field.hexesRoot = Go("Hexes", field, false);
            field.onWinCondition.AddListener(() => wins++);
            hex = Enumerable.Range(0, 4).Select(k =>
            {
                var h = Add<HexElement>("Hex" + k, field.hexesRoot.transform);
                h.Init(k, 1);
                h.canvasGroup = h.gameObject.AddComponent<CanvasGroup>();
                h.idleObject = Go("Idle", h); h.clickObject = Go("Click", h); h.onObject = Go("On", h);
                // Every hex click is routed to the field, which decides what lights and what is
                // offered next.
                h.onHexClick.AddListener(field.OnHexClick);
                return h;
            }).ToArray();
            // 0-1, 0-2, 1-2, 2-3, starting at 0: the walk 0, 2, 1 runs into a dead end.
            hex[0].neighbours = new[] { hex[1], hex[2] }; hex[1].neighbours = new[] { hex[0], hex[2] };
            hex[2].neighbours = new[] { hex[0], hex[1], hex[3] }; hex[3].neighbours = new[] { hex[2] };
            // Only hex 0 is offered at the start.
            field.startingHexes = new[] { hex[0] };
            hex[1].canBeIdle = false; // stays offered once offered; a reset still dims it
            slider = Add<Slider>("Slider", zoomer);
            slider.onValueChanged.AddListener(puzzles.OnSliderMove);
        });
        // The puzzle's special state is set before the zoomer is shown.
        SetSpec("SC49_PUZZLE_1");
        zoomer.Show(); Host.Frame();
        // Sliding halfway raises nothing; reaching 1 must raise the slide end exactly once.
        slider.value = 0.5f;
        int early = slid;
        slider.value = 1;
        Assert.True(early == 0 && slid == 1);
        // One letter per hex in index order, taken from the first letter of its status name.
        string Status() => string.Concat(hex.Select(h => h.status.ToString()[0]));
        void Light(params int[] ks) { foreach (int k in ks) Click(hex[k]); }
        Assert.Equal("CIII", Status());
        // Hex 3 is not offered yet, so the first click does nothing. Then 0, 2, 1 light, and hex
        // 3, a neighbour only of 2, is left out, so the last click does nothing either: "OOOI" and
        // no win.
        Light(3, 0, 2, 1, 3);
        Assert.Equal("OOOI", Status());
        Assert.True(hex[3].idleObject.activeSelf && !hex[3].canvasGroup.interactable && wins == 0);
        // The reset returns every hex to the start pattern.
        puzzles.ResetPuzzle();
        Assert.Equal("CIII", Status());
        // 0, 1, 2, 3 steps neighbour to neighbour over all four hexes, so the field wins once and
        // the zoomer leaves puzzle mode.
        Light(0, 1, 2, 3);
        Assert.Equal(1, wins);
        Assert.False(zoomer.isPuzzle);
        NoErrors();
    }

    [Fact]
    public void Job43_CubePath_PlayerWalksLinkedTilesAndLiftAndRotationRelink()
    {
        PathElement path = null; _testUI ui = null; PathLinkElement c04 = null, l0 = null, c12 = null, s3 = null;
        Stage.Load(() =>
        {
            // Only an EventSystem is created here; no managers are set up.
            Stage.Obj("EventSystem", null, typeof(EventSystem));
            path = Add<PathElement>("Path");
            var root = path.rootObj = Go("Scene", path);
            var lift = path.liftObj = Go("Lift", root.transform);
            // The lift starts turned 180° about y; each side button turns it by 90°.
            lift.transform.localEulerAngles = new Vector3(0, 180, 0);
            PathLinkElement Tile(string n, GameObject p, float x, float y)
            {
                var t = Add<PathLinkElement>(n, p.transform);
                t.transform.localPosition = new Vector3(x, y, 1);
                return t;
            }
            l0 = Tile("L0", lift, 0, 0); var l4 = Tile("L4", lift, 1, 0);
            // The two lift tiles link to each other both ways through bTL.
            l0.bTL = l4; l4.bTL = l0;
            c04 = Tile("C04", root, 0, 3); c12 = Tile("C12", root, 3, 5);
            var s2 = Tile("C18", root, 4, 5); s3 = Tile("C19", root, 5, 5);
            // C12 and C18 link both ways, through rTL one way and fTL back.
            c12.rTL = s2; s2.fTL = c12;
            path.startLink = c04;
            path.liftMargins = new[] { l0, l4 };
            // Filler tiles far off at (9, 9) fill the margin slots this fact does not use.
            PathLinkElement X() => Tile("Other", root, 9, 9);
            path.margins = new[] { c04, X(), X(), c12 };
            path.staticMargins = new[] { X(), X(), s2, s3, X(), X() };
            path.specCases = new PathLinkElement[7];
            (path.player = Add<PlayerElement>("Player", root.transform)).speed = 50;
            ui = path.testUI = Add<_testUI>("UI");
            ui.pathElement = path; ui.sceneCenterObj = root; ui.liftObject = lift; ui.maxLiftY = 5;
            ui.rotationSceneBttn = Btn("Rotate", ui.RotateScene); ui.upDownLiftBttn = Btn("UpDown", ui.UpDownLift);
            ui.leftRotBttn = Btn("Left", () => ui.RotateLift(-90)); ui.rightRotBttn = Btn("Right", () => ui.RotateLift(90));
        });
        // The 1.1-second wait lets a rotation or lift move finish before the next step.
        void Press(Button b) { Click(b); Host.Run(1.1f); }
        // The tile clicked need not be where the player ends: when it is unreachable, end is the
        // tile the player must still stand on, and parented to.
        void WalkTo(PathLinkElement tile, PathLinkElement end)
        {
            Click(tile); Host.Run(0.5f);
            Assert.True(PathElement.currentLink == end && !path.player.isMoving && path.player.transform.parent == end.transform);
        }
        // The player starts one unit above the start tile.
        Assert.Equal(c04.transform.position + Vector3.up, path.player.transform.position);
        WalkTo(l0, c04);              // lift at 180, down: not linked
        Press(ui.rightRotBttn);       // 270, down: L4 meets C04
        // Clicking L0 and then its own tile C04 on the way leaves the player back on C04.
        Click(l0); Click(c04); Host.Run(0.5f); // its own tile clicked on the way: back there
        Assert.True(PathElement.currentLink == c04 && !path.player.isMoving);
        WalkTo(l0, l0);
        Press(ui.upDownLiftBttn);     // up, 270: no links
        // With the lift up at maxLiftY 5, the player on L0 is at 0 + 5 + 1 = 6, one unit above the
        // tile as at the start.
        Assert.Equal(6, path.player.transform.position.y, 3);
        WalkTo(c04, l0);
        Press(ui.rightRotBttn);       // up, 0: L4 meets C12
        WalkTo(s3, l0);               // C18 and C19 meet only with the scene rotated
        WalkTo(c12, c12);
        Press(ui.rotationSceneBttn);
        // After a scene rotation the button stays interactable and isRotated is set.
        Assert.True(ui.isRotated && ui.rotationSceneBttn.interactable);
        WalkTo(s3, s3);
        NoErrors();
    }

    [Fact]
    public void Job44_TapsFountainAndSink()
    {
        TapElement[] taps = null; SinkElement sink = null; Button tap = null; ItemDropArea area = null; int wins = 0, tapEnds = 0;
        Stage.Load(() =>
        {
            Managers(true, ItemType.SCENE20_SOAP);
            var fountain = Add<FauntainElement>("Fountain");
            // Taps 0 and 2 must be open and tap 1 shut.
            fountain.winCondition = new[] { true, false, true };
            fountain.onWinCondition.AddListener(() => wins++);
            taps = Enumerable.Range(0, 3).Select(i =>
            {
                var t = Stage.Obj("Tap" + i, fountain, typeof(AudioSource), typeof(TapElement)).GetComponent<TapElement>();
                t.idx = i; t.soundVolume = 0.5f;
                t.tapOnObject = Go("On", t, false); t.tapOffObject = Go("Off", t); t.animator = Add<Animator>("Anim", t);
                // Listeners run in order: SetTap records the tap before CheckCondition reads the
                // pattern.
                t.onTapIsOn.AddListener(fountain.SetTap);
                t.onTapIsOn.AddListener((idx, on) => fountain.CheckCondition());
                return t;
            }).ToArray();
            sink = Add<SinkElement>("Sink");
            sink.animatorTap = Add<Animator>("TapAnim", sink); sink.animatorWater = Add<Animator>("WaterAnim", sink);
            sink.waterDropArea = Go("WaterArea", sink, false);
            sink.soapItemType = ItemType.SCENE20_SOAP; sink.messageKeys = new[] { "SOAP_1", "SOAP_2" };
            sink.dirtyGlass = Go("DirtyGlass", sink); sink.foamAnimGroup = Go("Foam", sink, false);
            (sink.waterSoundSource = Add<SoundSurce>("Water", sink)).startOnEnable = false;
            sink.waterSoundSource.gameObject.AddComponent<AudioSource>().clip = new AudioClip("water", 10);
            sink.onTapAnimationEnd.AddListener(() => tapEnds++);
            tap = Btn("SinkTap", sink.TapAnimationStart, sink);
            area = DropArea(ItemType.SCENE20_SOAP, sink.DropSoap);
        });
        // Opening 1, 0, 2 leaves all three open, which does not match the pattern.
        foreach (int i in new[] { 1, 0, 2 }) Click(taps[i]);
        Assert.Equal(0, wins); // the middle tap is open too
        var tapSound = taps[0].GetComponent<AudioSource>();
        // Expected tap volume: 0.7 × soundVolume 0.5 = 0.35.
        Assert.True(tapSound.playedAt >= 0 && tapSound.volume == 0.7f * 0.5f && taps[0].tapOnObject.activeSelf && taps[0].animator.bools["IsOnBool"]);
        // Shutting tap 1 matches the pattern and wins; a tap being shut plays no sound.
        Click(taps[1]);
        Assert.True(wins == 1 && taps[1].tapOffObject.activeSelf && taps[1].GetComponent<AudioSource>().playedAt < 0);

        var water = sink.waterSoundSource.GetComponent<AudioSource>();
        Click(tap);
        // This message is what the tap clip's end would send.
        sink.gameObject.SendMessage("OnTapComplete"); // the tap clip's end
        Assert.True(sink.waterDropArea.activeSelf && sink.animatorWater.bools["isWaterBool"] && water.isPlaying && tapEnds == 1);
        Use(ItemType.SCENE20_SOAP, area);  // the first soap foams
        // The foam blocks input until its end, done here by turning the event system back on.
        Assert.True(sink.foamAnimGroup.activeSelf && !sink.dirtyGlass.activeSelf && !InputOn());
        SceneUIManager.Instance.SetActiveEventSystem(true); // the foam's end
        Use(ItemType.SCENE20_SOAP, area);  // then a hint, and the soap comes back
        Assert.True(Popup() == "SOAP_1" && Has(ItemType.SCENE20_SOAP));
        // A second tap press shuts the water: the drop area and its sound go off.
        Click(tap);
        sink.gameObject.SendMessage("OnTapComplete");
        Assert.False(sink.waterDropArea.activeSelf || water.isPlaying);
        NoErrors();
    }

    [Fact]
    public void Job45_Generators_FieldGeneratorGoesOffOnlyWithTheBattery()
    {
        FieldGeneratorElement field = null; GeneratorElement gen = null; int offs = 0;
        Stage.Load(() =>
        {
            Managers(true);
            field = Add<FieldGeneratorElement>("Field");
            field.onText = Go("On", field); field.offText = Go("Off", field, false); field.anomalyAnim = Go("Anomaly", field);
            field.generatorToggle = Add<Toggle>("Toggle", field);
            field.generatorToggle.onValueChanged.AddListener(field.OnGeneratorOnOff);
            // The field generator only turns off once BATTERY_IN is set; until then each click
            // shows the next battery message.
            field.batteryInSpecialCode = "BATTERY_IN"; field.batteryMessageKeys = new[] { "BATTERY_1", "BATTERY_2" };
            field.onGeneratorOff.AddListener(() => offs++);
            gen = Add<GeneratorElement>("Generator");
            gen.onText = Go("On", gen); gen.offText = Go("Off", gen, false); gen.anomalyAnim = Go("Anomaly", gen);
            gen.generatorToggle = Add<Toggle>("Toggle", gen);
            gen.generatorToggle.onValueChanged.AddListener(gen.OnGeneratorOnOff);
        });
        Assert.True(field.generatorToggle.isOn && gen.generatorToggle.isOn);
        // Three clicks without the battery show BATTERY_1, BATTERY_2, then BATTERY_1 again, and
        // the toggle, anomaly and on text stay as they were.
        foreach (var key in new[] { "BATTERY_1", "BATTERY_2", "BATTERY_1" })
        {
            Click(field.generatorToggle);
            Assert.Equal(key, Popup());
            Assert.True(field.generatorToggle.isOn && field.anomalyAnim.activeSelf && field.onText.activeSelf);
        }
        SetSpec("BATTERY_IN");
        // With the battery the first click turns it off and raises the event once; the second
        // finds the toggle no longer interactable.
        Click(field.generatorToggle);
        Click(field.generatorToggle); // locked once off
        Assert.Equal(1, offs);
        Assert.True(!field.generatorToggle.isOn && !field.generatorToggle.interactable && field.offText.activeSelf);
        Assert.False(field.anomalyAnim.activeSelf || field.onText.activeSelf);
        // The plain generator toggles off and back on with no battery check.
        Click(gen.generatorToggle);
        Assert.False(gen.anomalyAnim.activeSelf || gen.onText.activeSelf);
        Click(gen.generatorToggle);
        Assert.True(gen.anomalyAnim.activeSelf && !gen.offText.activeSelf);
        NoErrors();
    }

    [Fact]
    public void Job46_Projector_ShowsADroppedSlideOnlyWithScreenCurtainsAndPower()
    {
        ProjectorElement pr = null; ScreenElement dark = null, lit = null; UIZoomer slides = null; ItemDropArea area = null; Button onOff = null, screen = null;
        const ItemType slide = ItemType.SCENE25_SLIDE_1;
        Stage.Load(() =>
        {
            var ui = Managers(true, slide);
            (ui.uiJournal.journalPrefabs = new[] { Host.Prefab("SlidePage") })[0].AddComponent<UIJournalItem>().journalItemType = JournalItemType.SLIDE_1;
            var zoomer = Zoomer<UIZoomer>(Go("ProjectorZoomer"));
            pr = Add<ProjectorElement>("Projector", zoomer);
            // One curtains object, inactive so the curtains start up, shared by the projector and
            // both screens.
            pr.projectorZoomer = zoomer; pr.curtainsDownObject = Go("CurtainsDown", null, false);
            pr.screenSpecialState = "SCREEN_DOWN"; pr.screenMessageKeys = new[] { "SCREEN_1" };
            pr.curtainMessageKeys = new[] { "CURTAIN_1", "CURTAIN_2" }; pr.projectorOffMessageKeys = new[] { "PROJECTOR_OFF" };
            dark = pr.darkSceenElement = Add<ScreenElement>("Dark", pr); lit = pr.litSceenElement = Add<ScreenElement>("Lit", pr);
            foreach (var s in new[] { dark, lit })
            {
                s.specialStateCode = "SCREEN_DOWN"; s.curtainsDownObject = pr.curtainsDownObject; s.audioClip = new AudioClip("screen");
                s.screenStartObject = Go("Start", s); s.screenAnimObject = Go("Anim", s, false); s.screenEndObject = Go("End", s, false);
            }
            // Only the dark screen is marked dark; at load the lit one shows.
            dark.isDark = true;
            pr.darkObjects = new[] { dark.gameObject }; pr.litObjects = new[] { lit.gameObject };
            pr.lightObjects = Gos(1, pr, false); pr.buttonOnObject = Go("ButtonOn", pr, false); pr.buttonOffObject = Go("ButtonOff", pr);
            pr.smallSlideObjects = Gos(5, pr, false);
            pr.sliderAnimator = Add<Animator>("Slider", pr);
            // The slider's right-slide end event runs ShowSlide.
            pr.sliderAnimator.gameObject.AddComponent<SliderElement>().onRightSlideEnd.AddListener(pr.ShowSlide);
            onOff = Btn("OnOff", pr.OnOnOffClick, pr); screen = Btn("Screen", pr.OnScreenButtonClick, pr);
            slides = pr.slidesZoomer = Zoomer<UIZoomer>(Go("SlidesZoomer", null, false));
            var sz = Add<SliderZoomerElement>("Slides", slides);
            sz.projectorElement = pr; sz.slideObjects = Gos(5, sz, false);
            // Dropping the slide calls OnSlideDrop with its scene code.
            area = DropArea(slide, () => pr.OnSlideDrop("SC28_SLIDE_1"));
        });
        Assert.True(lit.gameObject.activeSelf && !dark.gameObject.activeSelf);
        // The first press, before the screen state is set, shows the screen message. Once
        // SCREEN_DOWN is set, presses with the curtains up give CURTAIN_1, then CURTAIN_2.
        foreach (var key in new[] { "SCREEN_1", "CURTAIN_1", "CURTAIN_2" })
        {
            Click(onOff);
            Assert.Equal(key, Popup());
            SetSpec("SCREEN_DOWN");
        }
        // With the projector off the slide is handed back and no slide code is kept.
        Use(slide, area);  // projector off: the slide comes back
        Assert.True(Popup() == "PROJECTOR_OFF" && Has(slide) && pr.currentSlideCode == null);
        // With the curtains down, hiding and reshowing the zoomer (0.6 seconds each) is expected
        // to swap in the dark screen, already at its end object.
        pr.curtainsDownObject.SetActive(true);
        pr.projectorZoomer.Hide(); Host.Run(0.6f);
        pr.projectorZoomer.Show(); Host.Run(0.6f);
        Assert.True(dark.gameObject.activeSelf && !lit.gameObject.activeSelf && dark.screenEndObject.activeSelf);
        Click(onOff);
        Assert.True(pr.lightObjects[0].activeSelf && pr.buttonOnObject.activeSelf && !pr.buttonOffObject.activeSelf);
        // With the power on the drop starts the Slider Right state, blocks input and uses up the
        // slide.
        Use(slide, area);
        Assert.True(pr.sliderAnimator.state == "Slider Right" && !InputOn() && !Has(slide));
        // The slider's end message brings input back and shows the first small slide.
        pr.sliderAnimator.gameObject.SendMessage("OnRightSlideEnd");
        Assert.True(InputOn() && pr.smallSlideObjects[0].activeSelf);
        // The slides zoomer then shows slide 0, and the journal holds SLIDE_1.
        slides.Show(); Host.Frame();
        Assert.True(slides.GetComponentInChildren<SliderZoomerElement>().slideObjects[0].activeSelf && SceneUIManager.Instance.JournalHasItem(JournalItemType.SLIDE_1));
        // The screen button starts the dark screen's animation and plays its clip.
        Click(screen);
        Assert.True(dark.screenAnimObject.activeSelf && OneShots.Last().clip == dark.audioClip);
        NoErrors();
    }

    [Fact]
    public void Job47_SwitchPanel_TenSwitchesInOrderWinAndAWrongOneResets()
    {
        SwitchPanelElement panel = null; int wins = 0;
        Stage.Load(() =>
        {
            Managers(true);
            panel = Add<SwitchPanelElement>("Panel");
            panel.onSuccess.AddListener(() => wins++);
            panel.redLedObjects = Gos(10, panel); panel.greenLedObjects = Gos(10, panel, false);
            panel.switchToggles = Enumerable.Range(0, 10).Select(i =>
            {
                var sw = Add<SwitchElement>("Switch" + i, panel);
                // Each switch reports its index to the panel when turned on.
                sw.idx = i; sw.onSwitchOn.AddListener(panel.OnSwitchOn);
                var t = sw.gameObject.AddComponent<Toggle>();
                t.onValueChanged.AddListener(sw.OnValueChange);
                return t;
            }).ToArray();
        });
        void Flip(params int[] ids) { foreach (int i in ids) Click(panel.switchToggles[i]); }
        // Switches 0 to 2 in order light green LEDs 0 to 2; LED 3 stays unlit.
        Flip(0, 1, 2);
        Assert.True(panel.greenLedObjects[2].activeSelf && !panel.redLedObjects[2].activeSelf && !panel.greenLedObjects[3].activeSelf);
        // Switch 5 out of turn resets every toggle to off and every LED to red.
        Flip(5);
        Assert.True(panel.switchToggles.All(t => !t.isOn) && panel.redLedObjects.All(o => o.activeSelf) && panel.greenLedObjects.All(o => !o.activeSelf));
        // Nine in order do not win; only the tenth does, once.
        Flip(0, 1, 2, 3, 4, 5, 6, 7, 8);
        Assert.Equal(0, wins);
        Flip(9);
        Assert.Equal(1, wins);
        NoErrors();
    }

    [Fact]
    public void Job48_HandleMaze_WallsStopTheHandlesAndTheEndWins()
    {
        VerticalHandleElement v = null; HorizontalHandleElement h = null; int wins = 0;
        Stage.Load(() =>
        {
            Stage.Obj("EventSystem", null, typeof(EventSystem));
            // The maze plate rides on the horizontal handle; the vertical handle's pin keeps to x = 0.
            h = Add<HorizontalHandleElement>("Horizontal");
            // The handle sits at y -200 and the maze at +200 inside it, so the maze origin starts
            // at world (0, 0), where the vertical pin is.
            h.transform.localPosition = new Vector3(0, -200, 0);
            var maze = (RectTransform)Go("Maze", h).transform;
            maze.localPosition = new Vector3(0, 200, 0); maze.sizeDelta = Vector2.zero;
            RectTransform Area(string n, float x, float y, float w, float ht)
            {
                var r = (RectTransform)Go(n, maze).transform;
                r.localPosition = new Vector3(x, y, 0); r.sizeDelta = new Vector2(w, ht);
                return r;
            }
            // In maze space the shaft spans x -10..10, y -10..110, and the corridor spans x
            // -10..210, y 90..110; the end square below spans x 190..210, y 90..110.
            Area("Up", 0, 50, 20, 120); Area("Across", 100, 100, 220, 20);
            v = Add<VerticalHandleElement>("Vertical");
            v.restrictionRootObject = maze.gameObject;
            v.winConditionRectTransform = Area("End", 200, 100, 20, 20);
            v.onWinCondition.AddListener(() => wins++);
            // A drag end on either handle runs the same win check.
            v.onDragEnd.AddListener(v.CheckWinCondition);
            h.verticalHandleElement = v;
            h.onDragEnd.AddListener(v.CheckWinCondition);
        });
        // The target is the handle's current world position plus the offset.
        void Drag(Component c, float dx, float dy) { Host.Drag(c.gameObject, (Vector2)c.transform.position + new Vector2(dx, dy)); Host.Frame(); }
        // The target (30, 200) lies above the shaft, so the pin must not move.
        Drag(v, 30, 200);   // past the top wall
        // Moving the maze right by 100 would put the pin at maze x -100, outside the shaft, so the
        // handle stays.
        Drag(h, 100, 0);    // sideways out of the shaft
        Assert.Equal(Vector3.zero, v.transform.position);
        Assert.Equal(new Vector3(0, -200, 0), h.transform.position);
        // Only y moves: the pin goes to (0, 100), inside the shaft's top where it meets the
        // corridor.
        Drag(v, 30, 100);   // up the shaft; x stays
        Assert.Equal(new Vector3(0, 100, 0), v.transform.position);
        Assert.Equal(0, wins);
        // Only x moves: the maze origin goes to world (-200, 0), putting the pin at maze (200,
        // 100), the end square's centre, so the drag end wins.
        Drag(h, -200, 50);  // along the corridor to its end; y stays
        Assert.Equal(new Vector3(-200, -200, 0), h.transform.position);
        Assert.Equal(1, wins);
        NoErrors();
    }

    [Fact]
    public void Job49_NoteBook_PencilDrawsEachCoinAndAllDrawingsWin()
    {
        NoteBookElement nb = null; UIZoomer zoomer = null; ItemDropArea page = null; Button fold = null, unfold = null, coin1 = null; int wins = 0;
        Stage.Load(() =>
        {
            Managers(true, ItemType.SCENE14_PENCIL);
            zoomer = Zoomer<UIZoomer>(Go("NoteBookZoomer", null, false));
            nb = Add<NoteBookElement>("NoteBook", zoomer);
            // This object takes the EnableEventSystem message sent below to bring input back.
            nb.gameObject.AddComponent<UIEnableEventSystem>();
            nb.pageObject = Go("Page", nb); nb.foldedPageObject = Go("Folded", nb, false);
            nb.imageInvPencilObject = Go("InvPencil", nb, false); nb.pencilAnimObject = Go("PencilAnim", nb, false);
            nb.foldPageAudioClip = new AudioClip("fold"); nb.pencilAudioClip = new AudioClip("pencil");
            // One coin per drawing; a drawn coin is expected to disappear.
            nb.coinObjects = Gos(2, nb);
            nb.drawingElements = Enumerable.Range(0, 2).Select(i =>
            {
                var d = Stage.Obj("Drawing" + i, nb, typeof(Animator), typeof(DrawingElement)).GetComponent<DrawingElement>();
                // Drawing i sits at (100i, 40), starts inactive and records its own special state
                // once drawn.
                d.specialStateCode = "SC14_DRAWING_" + i;
                d.transform.localPosition = new Vector3(100 * i, 40, 0);
                d.gameObject.SetActive(false);
                return d;
            }).ToArray();
            nb.onWinCondition.AddListener(() => wins++);
            Add<PencilHintElement>("PencilHint", nb).hintKey = "SC14_PENCIL_HINT";
            fold = Btn("Fold", nb.FoldPage, nb); unfold = Btn("Unfold", nb.UnfoldPage, nb); coin1 = Btn("Coin1", () => nb.PlaceCoin(1), nb);
            page = DropArea(ItemType.SCENE14_PENCIL, nb.StartPencilAnimation);
        });
        zoomer.Show(); Host.Run(0.6f);
        // The pencil hint is not set on the first showing.
        Assert.False(Spec("SC14_PENCIL_HINT"));
        Click(fold);
        Assert.True(nb.foldedPageObject.activeSelf && !nb.pageObject.activeSelf && OneShots.Last().clip == nb.foldPageAudioClip);
        Click(unfold);
        Assert.True(nb.pageObject.activeSelf && !nb.foldedPageObject.activeSelf);
        foreach (int coin in new[] { 0, 1 })
        {
            // Coin 0 is drawn as it lies; coin 1 is placed with its button first.
            if (coin == 1) Click(coin1);
            Use(ItemType.SCENE14_PENCIL, page);
            var drawing = nb.drawingElements[coin];
            Assert.True(drawing.gameObject.activeSelf && nb.pencilAnimObject.activeSelf && !InputOn() && wins == 0);
            // The pencil animation is moved onto the drawing's position and plays the pencil clip.
            Assert.True(nb.pencilAnimObject.transform.localPosition == drawing.transform.localPosition && OneShots.Last().clip == nb.pencilAudioClip);
            // The pencil clip's end, then the event-system message, as the scene would send them.
            nb.gameObject.SendMessage("OnStopAnimation"); // the pencil clip's end
            nb.gameObject.SendMessage("EnableEventSystem");
            Assert.True(InputOn() && !nb.coinObjects[coin].activeSelf && Spec(drawing.specialStateCode));
        }
        Assert.Equal(1, wins);
        // With no coin left the pencil only shows its picture and draws nothing.
        Use(ItemType.SCENE14_PENCIL, page);  // no coin left: only the pencil's picture
        Assert.True(nb.imageInvPencilObject.activeSelf);
        // Closing the zoomer after the drawings sets the pencil hint.
        zoomer.Hide(); Host.Run(0.6f);
        Assert.True(Spec("SC14_PENCIL_HINT"));
        zoomer.Show(); Host.Frame();
        // On reopening, a drawn drawing is expected in its MaskFill state.
        Assert.Equal("MaskFill", nb.drawingElements[0].GetComponent<Animator>().state);
        NoErrors();
    }

    [Fact]
    public void Job49_NotesTurnPagesAndFoundPagesGiveTheirItemsOnce()
    {
        NotesElement notes = null; Button next = null, prev = null; GameObject found = null;
        var types = new[] { ItemType.SCENE3_LEAFLET_PAGE, ItemType.SCENE21_DIARY, ItemType.SCENE13_FILE_INFO };
        Stage.Load(() =>
        {
            Managers(true, types);
            notes = Add<NotesElement>("Notes");
            notes.notes = Enumerable.Range(0, 3).Select(i => Add<Text>("Note" + i, notes)).ToArray();
            // Only note 0 starts visible, with Prev hidden.
            notes.notes[1].gameObject.SetActive(false); notes.notes[2].gameObject.SetActive(false);
            notes.nextObject = Go("NextObj", notes); notes.prevObject = Go("PrevObj", notes, false);
            next = Btn("Next", notes.OnNextClick, notes.nextObject.transform); prev = Btn("Prev", notes.OnPrevClick, notes.prevObject.transform);
            found = Go("Found", null, false);
            var p = Add<NotePageElement>("NotePage", found.transform);
            p.specialCode = "PAGE_CODE"; p.itemType = types[0]; p.hintKey = "PAGE_HINT";
            var d = Add<DiaryElement>("Diary", found.transform);
            d.specialDiaryCode = "DIARY_CODE"; d.diaryItemType = types[1];
            var f = Add<FileElement>("File", found.transform);
            f.hiddenSeifSpecialCode = "FILE_CODE"; f.fileItemType = types[2]; f.hintKey = "FILE_HINT";
        });
        int Shown() => System.Array.FindIndex(notes.notes, t => t.gameObject.activeSelf);
        // Next twice reaches the last note and hides Next; Prev twice returns to the first and
        // hides Prev.
        Click(next);
        Assert.True(Shown() == 1 && notes.prevObject.activeSelf && notes.nextObject.activeSelf);
        Click(next);
        Assert.True(Shown() == 2 && !notes.nextObject.activeSelf);
        Click(prev); Click(prev);
        Assert.True(Shown() == 0 && !notes.prevObject.activeSelf);

        // Enabling the found objects gives all three items and sets their codes and hints.
        found.SetActive(true);
        Assert.True(types.All(Has));
        Assert.True(new[] { "PAGE_CODE", "PAGE_HINT", "DIARY_CODE", "FILE_CODE", "FILE_HINT" }.All(Spec));
        // After the items are removed, re-enabling the found objects must not give them again.
        foreach (var t in types) InventoryManager.Instance.RemoveItem(t);
        found.SetActive(false); found.SetActive(true);
        Assert.False(types.Any(Has));
        NoErrors();
    }

    [Fact]
    public void Job50_SetPieces_RunToTheirEndsAndRaiseTheirEvents()
    {
        BarsElement bars = null; CoverGroupElement group = null; CoverElement cover = null; DoorGlowElement glow = null;
        DoorOpenElement door = null; BasketballElement ball = null; Animator handle = null; Button[] buttons = null; int ends = 0;
        Stage.Load(() =>
        {
            Managers(true);
            (bars = Add<BarsElement>("Bars")).audioClip = new AudioClip("bars");
            group = Add<CoverGroupElement>("CoverDoor");
            // The door group rises to 300 over 1 second.
            group.upPosition = 300; group.animationTime = 1; group.audioClip = new AudioClip("door");
            group.coverElements = new[] { cover = Add<CoverElement>("Cover", group) };
            cover.leftObject = Go("Left", cover); cover.rightObject = Go("Right", cover);
            // The cover waits 0.5 seconds before it opens.
            cover.animationDelay = 0.5f; cover.audioClip = new AudioClip("cover"); cover.volume = 1;
            (glow = Add<DoorGlowElement>("Glow", group)).animationTime = 1;
            // The glow starts clear and must end at alpha 1.
            glow.gameObject.AddComponent<Image>().color = Color.clear;
            // Walking in opens the cover; then the door rises and glows.
            Add<TriggerElement>("Trigger").onTriggerEnter.AddListener(group.RunCoverAnimations);
            // The chain: cover end raises the group, and the group end starts the glow.
            cover.onAnimationEnd.AddListener(group.RunAnimation);
            group.onAnimationEnd.AddListener(glow.StartAnimation);
            door = Add<DoorOpenElement>("DoorOpen");
            door.pointer = Go("Pointer", door); door.audioClip = new AudioClip("open");
            door.doorParts = Gos(2, door);
            door.doorParts[0].transform.localPosition = new Vector3(-50, 0, 0); door.doorParts[1].transform.localPosition = new Vector3(50, 0, 0);
            // ends counts the bars, group and door ends, so all three finishing gives 3.
            foreach (var e in new[] { bars.onGateAnimationEnd, group.onAnimationEnd, door.onGateAnimationEnd }) e.AddListener(() => ends++);
            // The handle's Animator and DoorHandleElement share one object; at load it must rest
            // at the end of its DoorHandle state.
            handle = Stage.Obj("Handle", null, typeof(Animator), typeof(DoorHandleElement)).GetComponent<Animator>();
            ball = Add<BasketballElement>("Basketball");
            ball.maskGroupFrontObject = Go("Front", ball, false); ball.maskGroupBackObject = Go("Back", ball); ball.handleAnimObject = Go("HandleAnim", ball, false);
            // Buttons follow this order; the first four are clicked together and PushHandle is
            // pressed last.
            UnityAction[] acts = { bars.CloseBars, door.OpenDoor, handle.GetComponent<DoorHandleElement>().PlayAnimation, ball.ShowMask, ball.PushHandle };
            buttons = acts.Select(a => Btn("Button", a)).ToArray();
        });
        Assert.True(handle.state == "DoorHandle" && handle.normalizedTime == 1);
        for (int i = 0; i < 4; i++) Click(buttons[i]);
        // Replaying puts the handle back at time 0; the front mask shows and the back one hides.
        Assert.True(handle.normalizedTime == 0 && ball.maskGroupFrontObject.activeSelf && !ball.maskGroupBackObject.activeSelf);
        SceneUIManager.Instance.SetActiveEventSystem(false);  // as the puzzle behind the bars leaves it
        // Sends the trigger message physics would, with a fresh Collider.
        Object.FindObjectOfType<TriggerElement>().gameObject.SendMessage("OnTriggerEnter", new Collider());
        Host.Run(1.4f);
        Assert.Equal(0, cover.leftObject.transform.localPosition.x); // the trigger's and the cover's delays
        // Five more seconds let all three pieces end; the bars and door end hidden and input is
        // back on.
        Host.Run(5);
        Assert.True(ends == 3 && !bars.gameObject.activeSelf && !door.gameObject.activeSelf && InputOn());
        // Rounding to three places absorbs float error in the moved positions.
        float X(GameObject g) => (float)System.Math.Round(g.transform.localPosition.x, 3);
        float Y(Component c) => c.transform.localPosition.y;
        // End values: bars at y -400, the group up at 300, the pointer at y -120, the glow opaque.
        Assert.Equal(new float[] { -400, 300, -120, 1 }, new[] { Y(bars), Y(group), Y(door.pointer.transform), glow.GetComponent<Image>().color.a });
        // The cover halves end at ∓25 and the door parts move from ±50 to ∓170.
        Assert.Equal(new float[] { -25, 25, -170, 170 }, new[] { cover.leftObject, cover.rightObject }.Concat(door.doorParts).Select(X));
        // Sorted clip names show each of the four clips played once.
        Assert.Equal("bars cover door open", string.Join(" ", OneShots.Select(o => o.clip.name).OrderBy(n => n)));
        // PushHandle shows the handle animation and hides the front mask.
        Click(buttons[4]);
        Assert.True(ball.handleAnimObject.activeSelf && !ball.maskGroupFrontObject.activeSelf);
        NoErrors();
    }
}
