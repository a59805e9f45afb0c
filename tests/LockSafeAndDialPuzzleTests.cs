/*
 * Builds each lock, safe, dial and board puzzle inside a Stage.Load scene and wires its fields and
 * UnityEvents by hand, the way its scene would. It then plays the puzzle through Host clicks,
 * drags, frames and timed runs, and checks texts, counters, animator state, one-shot sounds and
 * special states. Shared helpers turn a dial by dragging its child named Grip round the dial's
 * centre, and build keypads whose buttons pass one-character strings to a press method. Each test
 * keeps its objects in locals that the Load callback fills, so every assertion runs after Load has
 * returned. Every test ends by checking that nothing reached Debug.errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Stage;

// Jobs 29-39: puzzles built as their scenes build them, driven through the stand-in's pointer and frames.
public class LockSafeAndDialPuzzleTests
{
    /// <summary>
    /// Deactivates the object and hands the same object back, so a hidden on-state child can be
    /// created and assigned in one expression.
    /// </summary>
    static GameObject Off(GameObject g) { g.SetActive(false); return g; }

    // A dial's knob, dragged to turn it (a drag from the very centre has no direction).
    static void Grip(Component dial) => Stage.Obj("Grip", dial).transform.localPosition = new Vector3(0, -50, 0);

    // Drags the dial's knob `deg` degrees round its centre (counter-clockwise on screen).
    static void Turn(Component dial, float deg)
    {
        // The knob's current position is read each time, so turns add up: each drag starts
        // wherever the previous one left the knob.
        var grip = dial.transform.Find("Grip");
        // Both points are in world space, so c is the dial's centre on screen and v points from
        // the centre to the knob.
        Vector2 c = dial.transform.position, v = grip.position - dial.transform.position;
        // The angle is measured from straight below the centre. For the knob at local (0, -50), v
        // is (0, -50) and Atan2(0, 50) is 0, so a 90 degree turn gives r = π/2.
        double r = Math.Atan2(v.x, -v.y) + deg * Math.PI / 180;
        // The drop point lies 50 units from the centre at the new angle: r = π/2 lands at c + (50,
        // 0), right of the centre. Sine and cosine repeat every full round, so +330 lands where
        // -30 does, which is why the tests split long turns into drags under 180 degrees.
        Host.Drag(grip.gameObject, c + new Vector2((float)Math.Sin(r), -(float)Math.Cos(r)) * 50);
        // One frame after the drag lets the frame-driven work triggered by the drag run before the
        // caller asserts.
        Host.Frame();
    }

    // Keypad puzzles: a button per key, each pressing its own string.
    static Dictionary<char, Button> Keypad(Component parent, string keys, Action<string> press) =>
        keys.ToDictionary(k => k, k => Btn(k.ToString(), () => press(k.ToString()), parent));

    /// <summary>
    /// A digital lock with digit keys plus C (clear) and &lt; (delete last), whose right code here
    /// is 59813556, checked with eight digits, a wrong code, its error sound and the blink
    /// animation.
    /// </summary>
    [Fact]
    public void Job29_DigitalLock_EightDigitsClearDeleteAndWrongCode()
    {
        DigitalLockElement lk = null; Dictionary<char, Button> keys = null; int wins = 0;
        // The clip object is kept so the later one-shot check can compare it directly.
        var clip = new AudioClip("error");
        Stage.Load(() =>
        {
            Managers();
            lk = Stage.Add<DigitalLockElement>("Lock");
            lk.ledScreenText = Stage.Add<Text>("Led", lk);
            lk.animator = lk.gameObject.AddComponent<Animator>();
            // Volume .5 lets the one-shot check see the lock scale it: the expected pair is (clip,
            // .7 * .5).
            lk.audioClip = clip; lk.volume = .5f;
            lk.onCorrectPassword.AddListener(() => wins++);
            // C and < go to ButtonPress as strings, exactly like the digits.
            keys = Keypad(lk, "0123456789C<", lk.ButtonPress);
        });
        // Clicks key by key, so a string reads as the sequence a player would type.
        void Press(string s) { foreach (var c in s) Click(keys[c]); }
        // Right after loading, the blink animation is already at normalizedTime 1.
        Assert.Equal(("DigitsBlink", 1f), (lk.animator.state, lk.animator.normalizedTime));
        // 1, 2, 3 then < removes the last digit, leaving 12.
        Press("123<");
        Assert.Equal("12", lk.ledScreenText.text);
        Press("C");
        Assert.Equal("", lk.ledScreenText.text);
        // Traced: 5981355, then < drops the last 5 to 598135, then 5 and 7 make 59813557.
        Press("5981355<57");   // eight digits, wrong: cleared, blink from the start, error sound
        Assert.Equal((0, 0f), (wins, lk.animator.normalizedTime));
        Assert.Equal((clip, .7f * .5f), OneShots.Single());
        // After a wrong code the screen starts empty, so the next digit shows alone.
        Press("5");
        Assert.Equal("5", lk.ledScreenText.text);
        // Completes 59813556: the win fires on the eighth digit with no confirm key, and the code
        // stays on screen.
        Press("9813556");
        Assert.Equal((1, "59813556"), (wins, lk.ledScreenText.text));
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// A three-digit password pad with no clear key, where a full wrong entry clears itself.
    /// </summary>
    [Fact]
    public void Job30_ThreeDigitPassword_WrongCodeClears()
    {
        EnterPasswordElement pw = null; Dictionary<char, Button> keys = null; int wins = 0;
        Stage.Load(() =>
        {
            Stage.Add<EventSystem>("EventSystem");
            pw = Stage.Add<EnterPasswordElement>("Password");
            pw.ledScreenText = Stage.Add<Text>("Led", pw);
            pw.onCorrectPassword.AddListener(() => wins++);
            keys = Keypad(pw, "0123456789", pw.ButtonPress);
        });
        void Press(string s) { foreach (var c in s) Click(keys[c]); }
        Press("27");
        Assert.Equal("27", pw.ledScreenText.text);
        // 271 is three digits and wrong, so the third digit empties the screen without a win.
        Press("1");
        Assert.Equal((0, ""), (wins, pw.ledScreenText.text));
        // The right code 270 wins once and is left showing.
        Press("270");
        Assert.Equal((1, "270"), (wins, pw.ledScreenText.text));
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Two letter selectors, each cycling A, B and C, must together show the password CA.
    /// </summary>
    [Fact]
    public void Job31_LetterSelectors_WinOnlyWhenAllShowThePassword()
    {
        var sel = new SelectorElement[2]; var up = new Button[2]; var down = new Button[2]; int wins = 0;
        Stage.Load(() =>
        {
            Stage.Add<EventSystem>("EventSystem");
            var pw = Stage.Add<PasswordElement>("Password");
            pw.password = "CA";
            for (int i = 0; i < 2; i++)
            {
                // Each selector is a child of the password element and points back to it through
                // passwordElement.
                var s = sel[i] = Stage.Add<SelectorElement>("Selector" + i, pw);
                s.chars = new[] { "A", "B", "C" };
                s.text = Stage.Add<Text>("Text", s);
                s.passwordElement = pw;
                up[i] = Btn("Up", s.OnUpClick, s);
                down[i] = Btn("Down", s.OnDownClick, s);
            }
            pw.selectors = sel;
            pw.onCorrectPassword.AddListener(() => wins++);
        });
        // The starting letters are not fixed here, only that each is one of the choices, so the
        // loops below step until each shows C.
        Assert.All(sel, s => Assert.Contains(s.text.text, s.chars));
        while (sel[1].text.text != "C") Click(up[1]);
        while (sel[0].text.text != "C") Click(down[0]);
        // Showing CC matches only the first letter, so there is no win yet.
        Assert.Equal(0, wins);
        Click(up[1]);   // C wraps to A
        Assert.Equal(("A", 1), (sel[1].text.text, wins));
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Two handles with 30 degree steps open the safe at step indices {3, 9}: 90 degrees is 3 steps
    /// and 270 is 9.
    /// </summary>
    [Fact]
    public void Job32_HandleSafe_HandleStepsOpenTheSafe()
    {
        var h = new HandleElement[2]; SeifElement seif = null; UIZoomer z = null; int wins = 0;
        var clip = new AudioClip("click");
        Stage.Load(() =>
        {
            Managers();
            z = Zoomer<UIZoomer>(Stage.Obj("Zoomer"));
            seif = Stage.Add<SeifElement>("Safe", z);
            // puzzleState names the special state that marks this safe as already open.
            seif.uiZoomer = z; seif.puzzleState = "SAFE_OPEN";
            seif.winCondition = new[] { 3, 9 };
            for (int i = 0; i < 2; i++)
            {
                h[i] = Stage.Add<HandleElement>("Handle" + i, seif);
                // Handle 1 sits 200 units right of handle 0, so each has its own centre and knob.
                h[i].transform.localPosition = new Vector3(200 * i, 0, 0);
                Grip(h[i]);
                h[i].angleStep = 30; h[i].audioClip = clip;
                // Every finished rotation makes the safe check both handles.
                h[i].onRotationEnd.AddListener(seif.CheckWinCondition);
            }
            seif.handles = h;
            seif.onWinCondition.AddListener(() => wins++);
        });
        // The zoomer is in puzzle mode while SAFE_OPEN is unset.
        Assert.True(z.isPuzzle);
        Turn(h[1], 90);
        Turn(h[0], 90);
        // Both handles are at 3 steps: handle 0 matches, but handle 1 needs 9.
        Assert.Equal((3, 3, 0), (h[0].idx, h[1].idx, wins));
        // 90 + 180 = 270 degrees, which is 9 steps of 30, completing {3, 9}.
        Turn(h[1], 180);
        Assert.Equal((9, 1), (h[1].idx, wins));
        Assert.Equal(3, OneShots.Count);   // one click per step change
        // The state is set, then the safe is disabled and re-enabled; after that the zoomer is out
        // of puzzle mode.
        SceneStateManager.Instance.SetSpecialState("SAFE_OPEN");
        seif.gameObject.SetActive(false); seif.gameObject.SetActive(true);
        Assert.False(z.isPuzzle);
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// One wheel with 10 degree steps drives two locks in turn: lock 0 opens at 90 turning in
    /// direction 1, lock 1 at 30 in direction -1.
    /// </summary>
    [Fact]
    public void Job33_DialSafe_LocksOpenInTurnAndWrongDirectionClosesThem()
    {
        SeifWheelElement wheel = null; var locks = new SeifLockElement[2]; int wins = 0;
        Stage.Load(() =>
        {
            Managers();
            var seif = Stage.Add<Seif2Element>("Safe");
            seif.winCondition = new[] { 90, 30 };
            seif.directions = new[] { 1, -1 };
            seif.seifWheelElement = wheel = Stage.Add<SeifWheelElement>("Wheel", seif);
            wheel.step = 10;
            Grip(wheel);
            // Every wheel rotation goes to the safe, which moves whichever lock is current.
            wheel.onRotation.AddListener(seif.RotateCurrentLock);
            for (int i = 0; i < 2; i++)
            {
                locks[i] = Stage.Add<SeifLockElement>("Lock" + i, seif);
                locks[i].rotRectTransform = (RectTransform)Stage.Obj("Rot", locks[i]).transform;
                locks[i].lockRectTransform = (RectTransform)Stage.Obj("Bolt", locks[i]).transform;
                // The bolt's anchored y reads 40 when the lock is open and 0 when closed.
                locks[i].openPosY = 40;
            }
            seif.seifLockElements = locks;
            seif.onWinCondition.AddListener(() => wins++);
        });
        // From 0, +90 reaches lock 0's target in its own direction.
        Turn(wheel, 90);
        Assert.Equal((true, 40f), (locks[0].isOpen, locks[0].lockRectTransform.anchoredPosition.y));
        Turn(wheel, 30);   // lock 1 wants the other way
        // After that turn lock 0 reads closed again, with the bolt back at 0.
        Assert.Equal((false, 0f), (locks[0].isOpen, locks[0].lockRectTransform.anchoredPosition.y));
        // 120 + 170 + 160 = 450, which is 90 again; the round is split because a single drag
        // cannot tell +330 from -30.
        Turn(wheel, 170); Turn(wheel, 160);   // on round to 90 again
        Assert.True(locks[0].isOpen);
        // Lock 1 is still shut, so there is no win yet.
        Assert.Equal(0, wins);
        Turn(wheel, -90); Turn(wheel, -5);   // under one step across 0: no turn, lock 0 stays open
        Assert.True(locks[0].isOpen);
        // These two turns carry the wheel round the other way to 30, lock 1's target, opening it
        // and giving the one win.
        Turn(wheel, -165); Turn(wheel, -160);
        Assert.Equal((30, true, 1), (wheel.Angle, locks[1].isOpen, wins));
        // Lock 1's rotating part is checked at 300 degrees, to three decimal places.
        Assert.Equal(300f, locks[1].rotRectTransform.localEulerAngles.z, 3);
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Two rings with 10 degree steps; A is linked to B, and the puzzle wins at A = 90 and B = 300.
    /// </summary>
    [Fact]
    public void Job34_Rings_LinkedRingsTurnBackAndResetRestoresStart()
    {
        RingElement a = null, b = null; Button reset = null; int wins = 0;
        Stage.Load(() =>
        {
            Stage.Add<EventSystem>("EventSystem");
            var p = Stage.Add<RingPuzzleElement>("Rings");
            a = Stage.Add<RingElement>("A", p);
            b = Stage.Add<RingElement>("B", p);
            // B starts at 30 degrees, which its Angle reports and which the reset returns it to.
            b.transform.localEulerAngles = new Vector3(0, 0, 30);
            a.step = b.step = 10;
            Grip(a); Grip(b);
            // The link runs one way: turning A also moves B, but turning B leaves A alone.
            a.linkedRingElements = new[] { b };
            p.ringElements = new[] { a, b };
            p.startRotation = new float[2];
            p.winCondition = new[] { 90f, 300f };
            a.onRotationEnd.AddListener(p.CheckWinCondition);
            b.onRotationEnd.AddListener(p.CheckWinCondition);
            p.onWinCondition.AddListener(() => wins++);
            reset = Btn("Reset", p.ResetPuzzle, p);
        });
        // Only B moves: 30 + 90 = 120, while A stays at 0.
        Turn(b, 90);
        Assert.Equal((0, 120, 0), (a.Angle, b.Angle, wins));
        // The reset puts B back at 30.
        Click(reset);
        Assert.Equal(30, b.Angle);
        // A's +90 turns B the opposite way: 30 - 90 = -60, read as 300, matching winCondition {90,
        // 300}.
        Turn(a, 90);
        Assert.Equal((90, 300, 1), (a.Angle, b.Angle, wins));
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// A music box whose nine number cells must form a magic square; its music and journal info are
    /// gated by a key special state.
    /// </summary>
    [Fact]
    public void Job35_MusicBox_MagicSquareWinsAndKeyGatesMusicAndJournalInfo()
    {
        var cells = new NumberElement[9]; Button up0 = null, down4 = null, play = null; MusicBoxElement box = null;
        SceneUIManager m = null; int wins = 0, infos = 0;
        var tune = new AudioClip("tune");
        Stage.Load(() =>
        {
            m = Managers(true, ItemType.SCENE23_MUSIC_INFO);
            box = Stage.Add<MusicBoxElement>("Box");
            box.boxAnimator = Stage.Obj("Lid", box, typeof(Animator)).GetComponent<Animator>();
            box.pinsAnimator = Stage.Obj("Pins", box, typeof(Animator)).GetComponent<Animator>();
            box.musicKeyInPlaceCode = "KEY"; box.musicSpecialStateCode = "MUSIC"; box.musicInfoType = ItemType.SCENE23_MUSIC_INFO;
            box.audioClip = tune;
            // In this square every row, column and diagonal sums to 15.
            int[] square = { 2, 7, 6, 9, 5, 1, 4, 3, 8 };
            for (int i = 0; i < 9; i++)
            {
                var c = cells[i] = Stage.Add<NumberElement>("Cell" + i, box);
                // Each cell shows n, n + 10 or n + 20, so only the first value of every cell forms
                // the square.
                c.numbers = new[] { square[i], square[i] + 10, square[i] + 20 };
                // Cell 0 starts at 22 and cell 4 at 15, while every other cell starts on its
                // square value, so two turns solve it.
                c.startingIdx = i == 0 ? 2 : i == 4 ? 1 : 0;
                c.numberImage = Stage.Add<Image>("Digits", c);
                c.onNumberChange.AddListener(box.CheckWinCondition);
            }
            up0 = Btn("Up", () => cells[0].TurnNumber(1), cells[0]);
            down4 = Btn("Down", () => cells[4].TurnNumber(-1), cells[4]);
            box.numbers = cells;
            box.onWinCondition.AddListener(() => wins++);
            box.onMusicInfo.AddListener(() => infos++);
            play = Btn("Play", box.PlayMusic, box);
            play.onClick.AddListener(box.AddJournalInfo);
        });
        // Right after loading, the lid animation is at normalizedTime 1.
        Assert.Equal(("MusicBox", 1f), (box.boxAnimator.state, box.boxAnimator.normalizedTime));
        Click(up0); Host.Run(.6f);   // 22 wraps to 2
        // Cell 4 still shows 15, so there is no win yet.
        Assert.Equal((2, 0), (cells[0].currentNumber, wins));
        Click(down4); Host.Run(.6f);   // 15 back to 5
        // With 5 back in place every cell matches the square, and the win fires once.
        Assert.Equal((5, 1), (cells[4].currentNumber, wins));
        // The digit strip's texture offsets are checked for the two turned cells.
        Assert.Equal(2 / 3f, cells[0].numberImage.materialForRendering.mainTextureOffset.x, 4);
        Assert.Equal(-1 / 3f, cells[4].numberImage.materialForRendering.mainTextureOffset.x, 4);
        Click(play);   // no key in place: silent, no info
        Assert.Equal((0, 0), (OneShots.Count, infos));
        // KEY is the musicKeyInPlaceCode; once it is set, playing makes sound.
        SceneStateManager.Instance.SetSpecialState("KEY");
        Click(play); Click(play);
        // Each play gives a one-shot, but the journal info and its event happen only once.
        Assert.Equal((2, 1), (OneShots.Count, infos));
        // Playing also puts the music info item in the inventory and shows the new-item UI.
        Assert.True(InventoryManager.Instance.HasItem(ItemType.SCENE23_MUSIC_INFO));
        Assert.True(m.uiNewItem.gameObject.activeSelf);
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Three instrument keys must be played in the order 2, 0, 1; the puzzle only activates once
    /// both parts are in place.
    /// </summary>
    [Fact]
    public void Job36_InstrumentKeys_RightSequenceWinsAndWrongKeyRestarts()
    {
        InstrumentElement ins = null; UIZoomer z = null; var keys = new ButtonElement[3]; GameObject part = null; int wins = 0;
        Stage.Load(() =>
        {
            Managers(true);
            z = Zoomer<UIZoomer>(Stage.Obj("Zoomer"));
            ins = Stage.Add<InstrumentElement>("Instrument", z);
            ins.uiZoomer = z; ins.specStatusCode = "INSTRUMENT";
            ins.winCondition = new[] { 2, 0, 1 };
            // Part2 starts hidden, so the first SetPuzzleActive call below must do nothing.
            ins.partsObj = new[] { Stage.Obj("Part1", ins), part = Stage.Obj("Part2", ins) };
            part.SetActive(false);
            for (int i = 0; i < 3; i++)
            {
                keys[i] = Stage.Add<ButtonElement>("Key" + i, ins);
                keys[i].idx = i;
                keys[i].onObj = Stage.Obj("On", keys[i]);
                keys[i].offObj = Stage.Obj("Off", keys[i]);
                // Each key press reports its idx to the instrument's sequence check.
                keys[i].onKeyPressed.AddListener(ins.CheckWinCondition);
            }
            ins.onWinCondition.AddListener(() => wins++);
        });
        ins.SetPuzzleActive();   // one part missing
        Assert.False(z.isPuzzle || SceneStateManager.Instance.GetSpecialState("INSTRUMENT"));
        part.SetActive(true);
        ins.SetPuzzleActive();
        // With both parts active, the zoomer enters puzzle mode and the INSTRUMENT state is set.
        Assert.True(z.isPuzzle && SceneStateManager.Instance.GetSpecialState("INSTRUMENT"));
        void Play(params int[] k) { foreach (var i in k) Click(keys[i]); }
        // After the wrong 2 resets progress, the following 0 and 1 do not match a new start
        // either.
        Play(2, 0, 2, 0, 1);   // the wrong third key restarts and does not itself start again
        Assert.Equal(0, wins);
        Play(2, 0, 1);
        Assert.Equal(1, wins);
        // After the win, key 1 shows its off object and hides its on object.
        Assert.Equal((false, true), (keys[1].onObj.activeSelf, keys[1].offObj.activeSelf));
        Play(2, 0, 1);   // played again after the win: starts over
        Assert.Equal(2, wins);
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Chemical tubes: coloured flaps fill the tubes, and once all four are full, taps drain them
    /// to measured levels for the win.
    /// </summary>
    [Fact]
    public void Job37_Chemicals_FlapsFillTubesThenMeasuredDrainsWin()
    {
        ChemicalPuzzleElement chem = null; UIZoomer z = null; SceneUIManager m = null; int wins = 0;
        FlapRedElement red = null; FlapGreenElement green = null; FlapPurpleElement purple = null; Image redBottle = null;
        var tubes = new ContainerElement[4]; var taps = new FlapTubeElement[4];
        Stage.Load(() =>
        {
            m = Managers(true);
            z = Zoomer<UIZoomer>(Stage.Obj("Zoomer"));
            chem = Stage.Add<ChemicalPuzzleElement>("Chemicals", z);
            chem.uiZoomer = z;
            chem.uiZoomerResetObj = Stage.Obj("Reset", z); chem.uiZoomerInfoObj = Stage.Obj("Info", z);
            // Both zoomer buttons start hidden; the reset button appears only once the puzzle is
            // ready.
            chem.uiZoomerResetObj.SetActive(false); chem.uiZoomerInfoObj.SetActive(false);
            (chem.redReadyCode, chem.greenReadyCode, chem.purpleReadyCode, chem.blueReadyCode) = ("R", "G", "P", "B");
            (chem.puzzleReadyCode, chem.puzzleSolvedCode) = ("READY", "SOLVED");
            chem.messageKeys = new[] { "chem_a", "chem_b" };
            // Targets in tube order red, green, purple, blue are half, full, full and empty, each
            // within 0.05.
            chem.winCondition = new[] { .5f, 1, 1, 0 }; chem.errorDelta = .05f;
            var g = new[] { "Red", "Green", "Purple", "Blue", "Mix" }.Select(n =>
                Stage.Obj(n + "Glass", chem, typeof(CanvasGroupFadeInTween), typeof(CanvasGroupFadeOutTween))).ToArray();
            foreach (var o in g) o.SetActive(false);
            (chem.redGlassObj, chem.greenGlassObj, chem.purpleGlassObj, chem.blueGlassObj, chem.mixGlassObj) = (g[0], g[1], g[2], g[3], g[4]);
            UnityEngine.Events.UnityAction[] fills = { chem.FillRed, chem.FillGreen, chem.FillPurple, chem.FillBlue };
            for (int i = 0; i < 4; i++)
            {
                var t = tubes[i] = Stage.Obj("Tube" + i, chem, typeof(Image)).AddComponent<ContainerElement>();
                t.startingFill = 0;
                var tap = taps[i] = Stage.Add<FlapTubeElement>("Tap" + i, chem);
                tap.puzzleReadyCode = "READY"; tap.refObj = t.GetComponent<Image>();
                tap.onObj = Off(Stage.Obj("On", tap)); tap.offObj = Stage.Obj("Off", tap);
                // Opening a tap drains its tube over two seconds from its current fill and calls
                // the matching Fill method on the puzzle.
                tap.onOpen.AddListener(() => t.EmptyFromCurrent(2));
                tap.onOpen.AddListener(fills[i]);
                // Closing a tap stops the drain, then runs the win check.
                tap.onClose.AddListener(t.StopTween);
                tap.onClose.AddListener(chem.CheckWinCondition);
                tap.onPuzzleNotReady.AddListener(chem.ShowPuzzleNotReadyText);
                // An emptied tube closes its own tap, so the close listeners also run when a tube
                // runs dry.
                t.onEmpty.AddListener(tap.CloseFlap);
            }
            (chem.redTubeImage, chem.greenTubeImage, chem.purbleTubeImage, chem.blueTubeImage) =
                (tubes[0].GetComponent<Image>(), tubes[1].GetComponent<Image>(), tubes[2].GetComponent<Image>(), tubes[3].GetComponent<Image>());
            red = Stage.Add<FlapRedElement>("RedFlap", chem);
            red.refObj = redBottle = Stage.Add<Image>("RedBottle", chem);
            green = Stage.Add<FlapGreenElement>("GreenFlap", chem);
            green.refObj = Stage.Add<Image>("GreenBottle", chem);
            purple = Stage.Add<FlapPurpleElement>("PurpleFlap", chem);
            purple.refObj = Stage.Obj("PurpleBottle", chem); purple.purpleReadyCode = "P";
            (red.onObj, red.offObj, green.onObj, green.offObj, purple.onObj, purple.offObj) =
                (Off(Stage.Obj("On", red)), Stage.Obj("Off", red), Off(Stage.Obj("On", green)), Stage.Obj("Off", green), Off(Stage.Obj("On", purple)), Stage.Obj("Off", purple));
            // Opening a flap fills its tube and marks that colour ready.
            red.onOpen.AddListener(tubes[0].Fill); red.onOpen.AddListener(chem.RedTubeReady);
            green.onOpen.AddListener(tubes[1].Fill); green.onOpen.AddListener(chem.GreenTubeReady);
            purple.onOpen.AddListener(tubes[2].Fill); purple.onOpen.AddListener(chem.PurpleTubeReady);
            chem.onWinCondition.AddListener(() => wins++);
        });
        // Tapping before READY shows the message keys in turn: chem_a, then chem_b.
        Click(taps[0]); Assert.Equal("chem_a", m.uiInfoPopUp.messageText.text);
        Click(taps[0]); Assert.Equal("chem_b", m.uiInfoPopUp.messageText.text);
        redBottle.fillAmount = .5f;
        Click(red);   // bottle not full: the flap stays shut
        Assert.False(red.onObj.activeSelf);
        redBottle.fillAmount = 1;
        // Red, green and purple are ready, but blue is not, so the puzzle has not started.
        Click(red); Click(green); Click(purple);
        Assert.False(z.isPuzzle);
        tubes[3].Fill(); chem.BlueTubeReady();   // blue comes from a used item
        // After 1.1 s all four colours are ready: the puzzle starts, the reset button shows and
        // READY is set.
        Host.Run(1.1f);
        Assert.True(z.isPuzzle && chem.uiZoomerResetObj.activeSelf && SceneStateManager.Instance.GetSpecialState("READY"));
        Assert.All(tubes, t => Assert.Equal(1f, t.GetComponent<Image>().fillAmount));
        Click(taps[0]); Host.Run(1f);   // half of the red tube's two seconds
        Click(taps[0]);
        // One second of two leaves about half, within errorDelta of the .5 target.
        Assert.InRange(chem.redTubeImage.fillAmount, .45f, .55f);
        // Draining red shows the red glass.
        Assert.True(chem.redGlassObj.activeSelf);
        Assert.Equal(0, wins);
        Click(taps[3]); Host.Run(2.2f);   // the blue tube drains out and its tap closes
        // Blue at 0 meets its target, and with red near .5 and green and purple full, the close
        // check wins.
        Assert.Equal((0f, 1), (chem.blueTubeImage.fillAmount, wins));
        // After the win the red glass is hidden, the mix glass shows and the blue tap is closed.
        Assert.Equal((false, true, false), (chem.redGlassObj.activeSelf, chem.mixGlassObj.activeSelf, taps[3].onObj.activeSelf));
        Assert.False(z.isPuzzle);
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Two boats move together on each direction press; walls can stop one boat, and the puzzle
    /// wins when both reach their targets.
    /// </summary>
    [Fact]
    public void Job38_BoatMaze_WallsStopABoatAndBothBoatsAtTargetsWin()
    {
        BoatConsoleElement con = null; UIZoomer z = null; RectTransform b1 = null, b2 = null; var btn = new Button[5]; int wins = 0;
        Stage.Load(() =>
        {
            Managers(true);
            z = Zoomer<UIZoomer>(Stage.Obj("Zoomer"));
            con = Stage.Add<BoatConsoleElement>("Console", z);
            // The console only works once the SUB special state is set.
            con.uiZoomer = z; con.uiZoomerInfoObj = Stage.Obj("Info", z); con.submarineSpecialState = "SUB";
            con.boat1 = b1 = (RectTransform)Stage.Obj("Boat1", con).transform;
            con.boat2 = b2 = (RectTransform)Stage.Obj("Boat2", con).transform;
            // The boats start at (-100, -100) and (100, -100).
            b1.anchoredPosition = new Vector2(-100, -100); b2.anchoredPosition = new Vector2(100, -100);
            con.buttonsGroup = Stage.Obj("Buttons", con, typeof(CanvasGroup));
            for (int d = 0; d < 5; d++)
            {
                // Buttons 0 to 4 sit under the buttons group, and each forwards its dir to the
                // console.
                var e = Stage.Obj("Dir" + d, con.buttonsGroup.transform, typeof(Button)).AddComponent<BoatConsoleBtnElement>();
                e.dir = d;
                (btn[d] = e.GetComponent<Button>()).onClick.AddListener(e.BtnClick);
                e.onButtonIsClick.AddListener(con.BtnClick);
            }
            con.onAnimationEnd.AddListener(() => wins++);
        });
        // Each press waits 1.6 s so the boats' moves can finish before the next press.
        void Press(int d) { Click(btn[d]); Host.Run(1.6f); }
        Press(1);   // the console is not on yet
        Assert.Equal((new Vector2(-100, -100), false), (b1.anchoredPosition, z.isPuzzle));
        SceneStateManager.Instance.SetSpecialState("SUB");
        con.CheckPuzzleActive();
        Assert.True(z.isPuzzle && con.uiZoomerInfoObj.activeSelf);
        Press(1);   // boat 2 has a wall above
        // One press of 1 moves boat 1 up by 28, from -100 to -72, while boat 2 stays blocked.
        Assert.Equal((new Vector2(-100, -72), new Vector2(100, -100)), (b1.anchoredPosition, b2.anchoredPosition));
        Press(0);
        // Direction 0 moves boat 1 back down by the same 28.
        Assert.Equal(new Vector2(-100, -100), b1.anchoredPosition);
        // A fixed route; the win must not come early, so the count is checked before every press.
        foreach (var d in "11222211412214144411433323432343411111111411232")
        {
            Assert.Equal(0, wins);
            Press(d - '0');
        }
        Assert.Equal(0, wins);
        Press(1);
        Assert.Equal(1, wins);
        // Both boats end at y 152, 200 units apart in x.
        Assert.Equal((new Vector2(-128, 152), new Vector2(72, 152)), (b1.anchoredPosition, b2.anchoredPosition));
        Assert.Null(EventSystem.current);   // input off after the win
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Three coins, where flipping coin 0 or coin 2 also flips coin 1; the tree is ready only once
    /// its journal note is held.
    /// </summary>
    [Fact]
    public void Job39_CoinTree_LinkedCoinsFlipAndRightSidesWin()
    {
        CoinTreeElement tree = null; UIZoomer z = null; SceneUIManager m = null; var coins = new CoinElement[3]; Button reset = null; int wins = 0;
        Stage.Load(() =>
        {
            m = Managers(true);
            var note = Host.Prefab("Note");
            note.AddComponent<UIJournalItem>().journalItemType = JournalItemType.YGGDRASIL_PUZZLE_NOTE;
            m.uiJournal.journalPrefabs = new[] { note };
            z = Zoomer<UIZoomer>(Stage.Obj("Zoomer"));
            tree = Stage.Add<CoinTreeElement>("Tree", z);
            tree.uiZoomer = z; tree.journalType = JournalItemType.YGGDRASIL_PUZZLE_NOTE;
            tree.uiZoomerResetButtonObj = Stage.Obj("Reset", z); tree.uiZoomerInfoButtonObj = Stage.Obj("InfoButton", z);
            tree.infoObj = Stage.Obj("Info", tree);
            for (int i = 0; i < 3; i++)
            {
                coins[i] = Stage.Obj("Coin" + i, tree, typeof(Animator)).AddComponent<CoinElement>();
                // Every coin click runs the tree's win check.
                coins[i].onClick.AddListener(tree.CheckWinCondition);
            }
            // Coins 0 and 2 both link to coin 1, so coin 1 toggles with either of them.
            coins[0].linkCoinElements = new[] { coins[1] };
            coins[2].linkCoinElements = new[] { coins[1] };
            tree.coinElements = coins;
            tree.startCondition = new bool[3];
            tree.winCondition = new[] { true, true, true };
            tree.onWinCondition.AddListener(() => wins++);
            reset = Btn("ResetPuzzle", tree.ResetPuzzle, tree);
        });
        // OnAnimationEnd is sent by hand to finish the flip animation.
        void Flip(int i) { Click(coins[i]); coins[i].gameObject.SendMessage("OnAnimationEnd"); }
        // While the tree is not ready, a click does not flip the coin.
        tree.SetReady(false);
        Flip(0);
        Assert.False(coins[0].isSideB);
        tree.SetReady(true);   // the note is not in the journal yet: the info stays
        Assert.Equal((true, false), (tree.infoObj.activeSelf, z.isPuzzle));
        m.uiJournal.AddItem(JournalItemType.YGGDRASIL_PUZZLE_NOTE);
        tree.SetReady(true);
        Assert.Equal((false, true, true), (tree.infoObj.activeSelf, z.isPuzzle, tree.uiZoomerResetButtonObj.activeSelf));
        Flip(0);
        // Flipping coin 0 also flips its linked coin 1; coin 2 is untouched.
        Assert.Equal((true, true, false), (coins[0].isSideB, coins[1].isSideB, coins[2].isSideB));
        // Coin 1's animator is set to show side B.
        Assert.True(coins[1].GetComponent<Animator>().bools["IsSideBBool"]);
        Click(reset);
        Assert.Equal(("SideA", false), (coins[0].GetComponent<Animator>().state, coins[0].isSideB || coins[1].isSideB));
        // Coin 0 turns 0 and 1 to B, then coin 2 turns 2 to B and 1 back to A, so there is no win
        // until coin 1 alone is flipped to make all three B.
        Flip(0); Flip(2);
        Assert.Equal(0, wins);
        Flip(1);
        Assert.Equal(1, wins);
        Assert.Empty(Debug.errors);
    }
}
