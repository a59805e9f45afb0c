/*
 * xUnit tests that drive the cursor, sound, tooltip, tween, animator-effect, material, layout,
 * caret and raycast-mask components through the StandIn host. Each test builds its scene inside
 * Stage.Load, usually starting with Managers(), and keeps references to the parts it needs in
 * locals captured by the lambda. It then moves, hovers, clicks and advances frames or time with
 * Host, and asserts on Unity state such as Cursor, AudioSource, CanvasGroup and Transform values.
 * Timings are checked by bracketing, with one check just before an expected moment and one just
 * after. Every test ends by requiring that no errors were logged.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Stage;

public class CursorSoundTooltipEffectTests
{
    /// <summary>
    /// Pairs a theme with its tracks so a test can fill SoundManager.musicThemeInfos in one line.
    /// </summary>
    static SoundManager.MusicThemeInfo Theme(MusicTheme theme, params AudioClip[] clips) =>
        new SoundManager.MusicThemeInfo { musicTheme = theme, musics = clips };

    /// <summary>
    /// Cursor test: hover areas swap the cursor, a click area plays an animated cursor, the options
    /// toggle changes the cursor mode, and a non-default UI status blocks hover cursors.
    /// </summary>
    [Fact]
    public void Job22_CursorsFollowAreasAnimateAndCursorMode()
    {
        PointerOverAreaCursor door = null; PointerClickAreaChangeCursor crate = null; UIOptionPanelGroup options = null;
        Texture2D pointer = Host.Texture("pointer"), zoom = Host.Texture("zoom");
        var grab = new[] { Host.Texture("grab0"), Host.Texture("grab1"), Host.Texture("grab2") };
        Stage.Load(() =>
        {
            Managers();
            // Replaces the manager's cursor table. Zoom has one texture, while grab has three
            // frames and is flagged animated over 0.3 s.
            Object.FindObjectOfType<CursorManager>().cursors = new[] {
                new CursorManager.CursorInfo { cursorType = CursorType.POINTER, textures = new[] { pointer } },
                new CursorManager.CursorInfo { cursorType = CursorType.POINTER_ZOOM, textures = new[] { zoom } },
                new CursorManager.CursorInfo { cursorType = CursorType.POINTER_GRAB, textures = grab, isAnimated = true, animationLength = 0.3f } };
            var ui = Stage.Add<SceneUIManager>("SceneUI");
            ui.uiJournal = Stage.Add<UIJournal>("Journal", ui); ui.uiMap = Stage.Add<UIMap>("Map", ui);
            // Journal and map start hidden, which presumably leaves the scene UI in its default
            // status until 141 changes it.
            ui.uiJournal.gameObject.SetActive(false); ui.uiMap.gameObject.SetActive(false);
            ui.mapButton = Stage.Add<Button>("MapButton", ui);
            door = Area<PointerOverAreaCursor>("Door", 100, 100); door.cursorType = CursorType.POINTER_ZOOM;
            crate = Area<PointerClickAreaChangeCursor>("Crate", 300, 100); crate.cursorType = CursorType.POINTER_GRAB;
            options = Stage.Add<UIOptionPanelGroup>("Options");
            options.customCursorToggle = Area<Toggle>("CursorToggle", 500, 500);
            options.customCursorToggle.onValueChanged.AddListener(options.OnCursorChange);
        });
        Assert.Same(pointer, Cursor.texture);
        Assert.Equal(CursorMode.ForceSoftware, Cursor.mode); // no stored option: software cursor

        // Hovering the door shows its zoom cursor. Moving to (900, 700), away from every area,
        // restores the pointer.
        Host.Hover(door.gameObject); Host.Frame();
        Assert.Same(zoom, Cursor.texture);
        Host.MoveTo(new Vector2(900, 700)); Host.Frame();
        Assert.Same(pointer, Cursor.texture);

        Host.Click(crate.gameObject);
        var seen = new HashSet<Texture2D>();
        // Fifteen frames are sampled. The set of textures seen must equal the three grab frames in
        // name order, so each frame appears and nothing else is shown.
        for (int i = 0; i < 15; i++) { Host.Frame(); seen.Add(Cursor.texture); }
        Assert.Equal(grab, seen.OrderBy(t => t.name));

        // Clicking the toggle turns on the hardware-cursor option, switches the mode to Auto and
        // keeps the pointer texture.
        Host.Click(options.customCursorToggle.gameObject); Host.Frame();
        Assert.True(Options.hardwareCursor);
        Assert.Equal(CursorMode.Auto, Cursor.mode);
        Assert.Same(pointer, Cursor.texture);

        SceneUIManager.Instance.SetStatus(SceneUIStatus.ITEM_SELECTED); // another mode keeps its cursor
        Host.Hover(door.gameObject); Host.Frame();
        Assert.Same(pointer, Cursor.texture);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void Job23_SceneThemesOneShotsAndLoopsFollowLevels()
    {
        // a and b are the tracks of I_zone_1_10, menu is the only MAIN_MENU track, and bell is the
        // one-shot clip.
        AudioClip a = new AudioClip("a", 2), b = new AudioClip("b", 2), menu = new AudioClip("menu", 60), bell = new AudioClip("bell");
        SoundManager sm = null; AudioSource rain = null; PointerClickAreaPlaySound bellArea = null;
        Stage.Load(() =>
        {
            Managers();
            sm = Object.FindObjectOfType<SoundManager>();
            sm.musicThemeInfos = new[] { Theme(MusicTheme.I_zone_1_10, a, b), Theme(MusicTheme.MAIN_MENU, menu) };
            bellArea = Area<PointerClickAreaPlaySound>("Bell", 100, 100);
            bellArea.audioClip = bell; bellArea.volume = 0.5f;
            rain = Stage.Add<AudioSource>("Rain"); rain.clip = new AudioClip("rain", 1); rain.loop = true;
            rain.gameObject.AddComponent<SoundSurce>().volume = 0.5f;
        });
        // Loading Scene_2 creates a SceneStateManager whose theme is MAIN_MENU, so the switch at
        // 191 should bring in menu.
        Host.Register("Scene_2", () => Stage.Add<SceneStateManager>("SceneState").musicTheme = MusicTheme.MAIN_MENU);
        var music = sm.musicThemePlayer.GetComponent<AudioSource>();
        // At 0.3 s no clip is set yet. By 1.2 s a zone track plays at volume 0.7.
        Host.Run(0.3f);
        Assert.Null(music.clip); // fading out first
        Host.Run(0.9f);
        var first = music.clip;
        Assert.Contains(first, new[] { a, b });
        Assert.True(music.isPlaying);
        Assert.Equal(0.7f, music.volume, 4); // faded back in to the stored music level
        Host.Run(2.5f); // the track ends: the next one
        // With two tracks, the next track is always the other one.
        Assert.Same(first == a ? b : a, music.clip);
        sm.musicThemePlayer.Pause(); Host.Run(1.2f); // a pause holds: no next track
        // Checked as a tuple: still paused and still on the second track after 1.2 s.
        Assert.Equal((false, first == a ? b : a), (music.isPlaying, music.clip));
        sm.musicThemePlayer.Resume(); Host.Run(1.2f);
        Assert.True(music.isPlaying);
        sm.musicThemePlayer.Stop(); Host.Run(1.5f); // and so does a stop
        Assert.False(music.isPlaying);

        // One-shots are read from the AudioSource on the SoundManager itself, not from the music
        // player.
        var oneShots = sm.GetComponent<AudioSource>().oneShots;
        Host.Click(bellArea.gameObject); Host.Frame();
        Assert.Same(bell, oneShots.Single().clip);
        Assert.Equal(0.35f, oneShots[0].volume, 4); // 0.5 scaled by the sound level 0.7
        // The looping rain source scales its own 0.5 by the same level, giving 0.5 × 0.7 = 0.35.
        Assert.Equal(0.35f, rain.volume, 4);
        sm.SoundLevel = 0.4f;
        // Changing SoundLevel rescales it at once: 0.5 × 0.4 = 0.2.
        Assert.Equal(0.2f, rain.volume, 4);
        sm.SoundLevel = 0f; // silent: no one-shots
        Host.Click(bellArea.gameObject); Host.Frame();
        // Still one entry, so the second click played nothing.
        Assert.Single(oneShots);

        Application.LoadLevel("Scene_2");
        Host.Run(1.2f);
        Assert.Same(menu, music.clip);
        // Starting the zone theme and stopping one frame later must leave menu loaded and silent
        // after 1.5 s, so the pending change is dropped.
        sm.musicThemePlayer.Play(sm.musicThemeInfos[0]); Host.Frame();
        sm.musicThemePlayer.Stop(); Host.Run(1.5f); // stopped while the track changes
        Assert.Equal((false, menu), (music.isPlaying, music.clip));
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Tooltip test: show delay, position above the trigger, translated text, fade in and fade out.
    /// </summary>
    [Fact]
    public void Job25_TooltipShowsAfterDelayAboveTriggerAndFadesOut()
    {
        UITooltip tip = null; UITooltipTrigger trigger = null;
        Stage.Load(() =>
        {
            Managers();
            var manager = Stage.Add<UITooltipManager>("Tooltips");
            tip = manager.uiTooltip = Stage.Add<UITooltip>("Tooltip", manager);
            tip.canvasGroup = tip.gameObject.AddComponent<CanvasGroup>(); tip.canvasGroup.alpha = 0;
            tip.text = Stage.Add<Text>("Text", tip);
            tip.gameObject.SetActive(false);
            trigger = Area<UITooltipTrigger>("JournalButton", 300, 40);
            // The key is expected to translate to "That does not work here.", as checked at 223.
            trigger.tooltipKey = "WRONG_ITEM_1";
        });
        // 0.5 s of hover followed by leaving must not show the tooltip, even after another second.
        Host.Hover(trigger.gameObject); Host.Run(0.5f);
        Host.MoveTo(new Vector2(900, 700)); Host.Run(1f); // left before the delay: nothing
        Assert.False(tip.gameObject.activeSelf);
        Host.Hover(trigger.gameObject);
        // Between 0.9 s and 1.1 s of uninterrupted hover the tooltip appears.
        Host.Run(0.9f);
        Assert.False(tip.gameObject.activeSelf);
        Host.Run(0.2f);
        Assert.True(tip.gameObject.activeSelf);
        Assert.Equal("That does not work here.", tip.text.text);
        // The trigger sits at (300, 40) and the tooltip lands at (300, 124), 84 units above it.
        Assert.Equal(new Vector3(300, 124, 0), tip.transform.position);
        Host.Run(0.3f);
        // Fully opaque within 0.3 s of appearing.
        Assert.Equal(1f, tip.canvasGroup.alpha);

        Host.MoveTo(new Vector2(900, 700));
        Host.Run(0.1f);
        // 0.1 s after leaving, the tooltip is mid-fade. By 0.3 s it is hidden with alpha 0.
        Assert.InRange(tip.canvasGroup.alpha, 0.01f, 0.99f);
        Host.Run(0.2f);
        Assert.False(tip.gameObject.activeSelf);
        Assert.Equal(0f, tip.canvasGroup.alpha);
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Tween chain test: fade-in ends into fade-out, an animation end event starts a move, and a
    /// panel shown again takes input again.
    /// </summary>
    [Fact]
    public void Job28_TweensChainThroughTheirEndEvents()
    {
        CanvasGroupFadeInTween fadeIn = null; CanvasGroupFadeOutTween fadeOut = null; MoveToTween move = null; Button play = null;
        int ended = 0;
        Stage.Load(() =>
        {
            Managers();
            var panel = Stage.Obj("Panel", null, typeof(Image));
            // Fade-in waits 0.2 s after finishing and fade-out waits 0.3 s before starting. These
            // delays are what the 0.5 s run at 262 spans.
            fadeIn = panel.AddComponent<CanvasGroupFadeInTween>(); fadeIn.completeDelay = 0.2f;
            fadeOut = panel.AddComponent<CanvasGroupFadeOutTween>(); fadeOut.startDelay = 0.3f;
            fadeIn.onTweenEnd.AddListener(fadeOut.Run);
            // Fade-out adds 1 and the move adds 10, so a total of 11 at 273 means each end event
            // fired exactly once.
            fadeOut.onTweenEnd.AddListener(() => ended++);
            // The panel starts inactive; fadeIn.Run is expected to activate it, as checked at 260.
            panel.SetActive(false);
            play = Stage.Add<Button>("Play");
            play.onClick.AddListener(fadeIn.Run);
            var sprite = Stage.Add<AnimatedSprite>("Intro");
            move = Stage.Add<MoveToTween>("Banner", sprite); move.desiredAncoredPosition = new Vector2(100, 50);
            sprite.onAnimationEnd.AddListener(move.Run);
            move.onTweenEnd.AddListener(() => ended += 10);
        });
        Host.Click(play.gameObject); Host.Run(0.25f);
        var group = fadeIn.GetComponent<CanvasGroup>(); // added on waking
        Assert.True(fadeIn.gameObject.activeSelf);
        // At 0.25 s the panel is active and partly faded in.
        Assert.InRange(group.alpha, 0.1f, 0.99f);
        Host.Run(0.5f); // faded in, waiting completeDelay then startDelay
        Assert.Equal(1f, group.alpha);
        Host.Run(1f);
        // After 1.75 s in total, fade-out has deactivated the panel, cleared blocksRaycasts and
        // reached alpha 0.
        Assert.False(fadeIn.gameObject.activeSelf);
        Assert.False(group.blocksRaycasts);
        Assert.Equal(0f, group.alpha);
        Assert.Equal(1, ended);

        move.transform.parent.gameObject.SendMessage("OnAnimationEnd"); // the clip's end event
        Host.Run(0.6f);
        // The banner ends exactly at the requested anchored position.
        Assert.Equal(new Vector2(100, 50), ((RectTransform)move.transform).anchoredPosition);
        Assert.Equal(11, ended);
        Host.Click(play.gameObject); Host.Run(0.6f); // shown again after its fade-out: takes input again
        Assert.True(group.interactable && group.blocksRaycasts);
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Animator effects test: blink pauses and end-event timing, fade and branch start states, and
    /// a squirt state that flips water fill.
    /// </summary>
    [Fact]
    public void Job28_AnimatorEffectsAndSquirtStateLink()
    {
        Animator blink = null, fade = null, branch = null, squirt = null; Image water = null;
        Stage.Load(() =>
        {
            Managers();
            blink = Stage.Add<Animator>("Glint");
            // Blinks wait a pause of 1 to 2 s and play at speed 2.
            var b = blink.gameObject.AddComponent<FxBlinkAnimation>(); b.minPausePeriod = 1; b.maxPausePeriod = 2; b.animationSpeed = 2;
            fade = Stage.Add<Animator>("Fog"); fade.gameObject.AddComponent<FxFadeInOut>().animationSpeed = 0.5f;
            branch = Stage.Add<Animator>("Branch"); branch.gameObject.AddComponent<FxSwingingBranch>().randomStart = false;
            water = Stage.Add<Image>("Water");
            var link = Stage.Add<WaterEnterStateLink>("Tap");
            squirt = link.gameObject.AddComponent<Animator>();
            squirt.behaviours.Add(new SquirtEnterState());
            link.onStateEnter.AddListener(water.gameObject.AddComponent<WaterElement>().ChangeFillDirection);
        });
        // The fog is already playing FadeInOut on layer 0 at speed 0.5, at a normalized time
        // within one cycle.
        Assert.Equal(("FadeInOut", 0, 0.5f), (fade.state, fade.layer, fade.speed));
        Assert.InRange(fade.normalizedTime, 0f, 1f);
        Assert.Equal((0, 1f), (branch.plays, branch.speed)); // no random start: the default state
        Assert.Equal(0, blink.plays); // the first blink waits a random pause
        Host.Run(2.1f);
        // Past the 2 s maximum pause, one AlphaBlink has played at speed 2.
        Assert.Equal(("AlphaBlink", 1, 2f), (blink.state, blink.plays, blink.speed));
        Host.Run(2.1f);
        Assert.Equal(1, blink.plays); // the next pause starts at the clip's end event
        blink.gameObject.SendMessage("OnAnimationEnd");
        Host.Run(2.1f);
        // The end event starts a new pause of at most 2 s, so 2.1 s later a second blink has
        // played.
        Assert.Equal(2, blink.plays);

        // Each entry into Squirt should flip the water's fill origin through the link: first to 1,
        // then back to 0.
        squirt.Play("Squirt");
        Assert.Equal(1, water.fillOrigin);
        squirt.Play("Squirt");
        Assert.Equal(0, water.fillOrigin);
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Materials, layout, caret and raycast-mask test.
    /// </summary>
    [Fact]
    public void Job28_MaterialsLayoutCaretAndRaycastMask()
    {
        // The shared material starts with an x offset of 0.25, so the sky's copy can be told apart
        // from it.
        Material shared = new Material { mainTextureOffset = new Vector2(0.25f, 0) }, flash = new Material(), river = new Material();
        Image sky = null; Transform lamp = null, marker = null, logo = null, version = null, right = null, left = null, caret = null;
        InputField field = null; int back = 0, leaf = 0;
        // Creates a child of the given parent, or a root object when the parent is null, at local
        // (x, y).
        static Transform At(string name, Component parent, float x, float y = 0) { var t = Stage.Obj(name, parent).transform; t.localPosition = new Vector3(x, y); return t; }
        Stage.Load(() =>
        {
            Managers();
            sky = Stage.Add<Image>("Sky"); sky.material = shared;
            sky.gameObject.AddComponent<AnimateTextureOffset>().speed = new Vector2(0.5f, 0);
            var f = Stage.Add<Image>("Flash"); f.material = flash; f.gameObject.AddComponent<FlashZoneElement>();
            var r = Stage.Add<Image>("River"); r.material = river; r.gameObject.AddComponent<WaterElement>().speed = 0.8f;
            var canvas = At("Canvas", null, 100, 100);
            lamp = At("Lamp", null, 300, 200);
            marker = Stage.Add<UIPosElement>("Marker", canvas).transform; marker.GetComponent<UIPosElement>().uiPosTransform = lamp;
            var lp = Stage.Add<LogoPosition>("Logo", canvas); logo = lp.transform;
            version = lp.versionTransform = At("Version", canvas, 0);
            lp.offsetRT = (RectTransform)At("LogoAnchor", canvas, 400); lp.offsetRT2 = (RectTransform)At("VersionAnchor", canvas, -400);
            // Right and left borders start at 700 and -400. 353 moves them inward to 450 and -290.
            lp.rightBorderRT = (RectTransform)(right = At("Right", null, 700)); lp.leftBorderRT = (RectTransform)(left = At("Left", null, -400));
            field = Stage.Add<InputField>("Name"); field.gameObject.AddComponent<CaretStick>();
            // The caret object is named as the field's generated caret, so CaretStick can find it.
            // It starts at local x 0.
            caret = At("Name Input Caret", field, 0); // the caret the field generates
            Area<Button>("Back", 500, 300).onClick.AddListener(() => back++);
            var mask = Area<Button>("Leaf", 500, 300); mask.onClick.AddListener(() => leaf++);
            var tex = Host.Texture("leaf"); // left half transparent
            // Sixteen pixels in rows of four: the first two of each row are fully transparent and
            // the last two opaque.
            tex.pixels = Enumerable.Range(0, 16).Select(i => new Color(1, 1, 1, i % 4 < 2 ? 0 : 1)).ToArray();
            mask.GetComponent<Image>().sprite = new Sprite(tex);
            mask.gameObject.AddComponent<RaycastMask>();
        });
        Host.MoveTo(new Vector2(512, 384));
        Host.Run(1f);
        // After 1 s the sky's own material has scrolled to 0.25 + t × 0.5, while the shared
        // material stays at 0.25.
        Assert.Equal(0.25f + Time.time * 0.5f, sky.material.mainTextureOffset.x, 4); // its own copy scrolls
        Assert.Equal(0.25f, shared.mainTextureOffset.x);
        Assert.Equal(Time.time * 0.8f % 1f, river.mainTextureOffset.y, 4); // wraps at 1
        // Expected offset worked through: (0.5 - 1.885, 0.5 - 1.13) = (-1.385, -0.63).
        Assert.Equal(new Vector2(0.5f - 3.77f / 2, 0.5f - 2.26f / 2), flash.GetTextureOffset("_MainTex2"));
        Assert.Equal(lamp.position, marker.position);
        Assert.Equal((400f, -400f), (logo.localPosition.x, version.localPosition.x)); // borders far: at the anchors
        right.position = new Vector3(450, 0); left.position = new Vector3(-290, 0);
        Host.Frame();
        // With the borders at 450 and -290, the logo moves from 400 to 325 and the version from
        // -400 to -385.
        Assert.Equal((325f, -385f), (logo.localPosition.x, version.localPosition.x)); // kept off the borders

        Host.Click(field.gameObject); Host.Frame();
        Host.Click(field.gameObject); Host.Frame(); // moved once only
        // After two clicks the caret sits at (4, 11), so the second click did not shift it again.
        Assert.Equal(new Vector3(4, 11), caret.localPosition);

        Host.Click(new Vector2(470, 300)); Host.Frame(); // transparent: passes to the button behind
        Host.Click(new Vector2(530, 300)); Host.Frame();
        // The click at x 470 falls on the leaf's transparent half and reaches Back. The click at
        // 530 hits the leaf.
        Assert.Equal((1, 1), (back, leaf));
        Assert.Empty(Debug.errors);
    }
}
