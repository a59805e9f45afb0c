using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Builds a test's objects the way a scene would: inside a registered scene, so their Awake runs after wiring.
// The test files take these helpers in with `using static Stage;`.
static class Stage
{
    public static void Load(Action build, string scene = "Test")
    {
        Host.Reset();
        Debug.quiet = true;
        Host.Register(scene, build);
        Host.Start(scene);
        Host.Frame();
    }

    public static GameObject Obj(string name, Component parent = null, params Type[] components)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        foreach (var t in components) g.AddComponent(t);
        return g;
    }

    public static T Add<T>(string name, Component parent = null) where T : Component => Obj(name, parent).AddComponent<T>();

    // An object under a GameObject or a component's object, active or not.
    public static GameObject Go(string name, object parent = null, bool active = true)
    {
        var g = new GameObject(name);
        g.SetActive(active);
        if (parent != null) g.transform.SetParent(parent is GameObject p ? p.transform : ((Component)parent).transform, false);
        return g;
    }

    // A game scene's managers (sound playing one theme, cursor, texts, profile), its SceneStateManager and its
    // EventSystem; with ui, the scene UI with the parts the puzzles reach (info popup, journal, map, hint button,
    // item bar, new item popup) and an inventory of these item prefabs.
    public static SceneUIManager Managers(bool ui = false, params ItemType[] items)
    {
        var sound = Obj("Managers", null, typeof(ProfileManager), typeof(CursorManager), typeof(SoundManager), typeof(LocalizationManager)).GetComponent<SoundManager>();
        sound.musicThemePlayer = Add<MusicThemePlayer>("Music", sound);
        sound.musicThemeInfos = new[] { new SoundManager.MusicThemeInfo { musicTheme = MusicTheme.I_zone_1_10, musics = new[] { new AudioClip("theme", 60) } } };
        var state = Add<SceneStateManager>("SceneState");
        (state.sceneCode, state.musicTheme) = ("TEST", MusicTheme.I_zone_1_10);
        Obj("EventSystem", null, typeof(EventSystem));
        if (!ui) return null;
        Add<InventoryManager>("Inventory").itemPrefabs = items.Select(t =>
        {
            var p = Host.Prefab(t.ToString());
            p.AddComponent<Image>(); p.AddComponent<CanvasGroup>(); p.AddComponent<Item>().itemType = t;
            return p;
        }).ToArray();
        var m = Add<SceneUIManager>("SceneUI");
        var info = m.uiInfoPopUp = Add<UIInfoPopUp>("Info", m);
        info.canvasGroup = info.gameObject.AddComponent<CanvasGroup>(); info.messageText = Add<Text>("Text", info);
        info.gameObject.SetActive(false);
        var j = m.uiJournal = Zoomer<UIJournal>(Obj("Journal", m));
        j.prevObject = Obj("Prev", j); j.nextObject = Obj("Next", j);
        j.leftPagePos = (RectTransform)Obj("Left", j).transform; j.rightPagePos = (RectTransform)Obj("Right", j).transform;
        j.gameObject.SetActive(false);
        m.uiJournalButton = Add<UIJournalButton>("JournalButton", m);
        (m.uiJournalButton.newItemAnim = Obj("NewMark", m.uiJournalButton)).SetActive(false);
        m.uiMap = Zoomer<UIMap>(Obj("Map", m));
        m.uiMap.gameObject.SetActive(false);
        m.mapButton = Add<Button>("MapButton", m);
        var h = m.uiHintButton = Add<UIHintButton>("Hint", m);
        h.uiButton = h.gameObject.AddComponent<Button>();
        h.obj = Enumerable.Range(0, 3).Select(i => Obj("O" + i, h)).ToArray(); h.dots = Enumerable.Range(0, 6).Select(i => Obj("D" + i, h)).ToArray();
        m.itemsListObject = Obj("ItemsList", m); m.itemsLayerObject = Obj("ItemsLayer", m);
        m.itemsScrollRect = Add<ScrollRect>("Scroll", m);
        m.scrollButtonLeft = Add<Button>("Left", m); m.scrollButtonRight = Add<Button>("Right", m);
        var n = m.uiNewItem = Add<UINewItem>("NewItem", m);
        n.itemNameText = Add<Text>("Name", n); n.itemImage = Add<Image>("Image", n);
        n.gameObject.SetActive(false);
        return m;
    }

    // Makes g a zoomer of type T, with its canvas group and code.
    public static T Zoomer<T>(GameObject g, string code = null) where T : UIZoomer
    {
        var z = g.AddComponent<T>();
        z.canvasGroup = g.AddComponent<CanvasGroup>();
        z.zoomerCode = code;
        return z;
    }

    public static Button Btn(string name, UnityAction call, Component parent = null)
    {
        var b = Add<Button>(name, parent);
        b.onClick.AddListener(call);
        return b;
    }

    // An Image-backed object at (x, y) holding T.
    public static T Area<T>(string name, float x = 0, float y = 0, Component parent = null) where T : Component
    {
        var g = Obj(name, parent, typeof(Image));
        ((RectTransform)g.transform).anchoredPosition = new Vector2(x, y);
        return g.AddComponent<T>();
    }

    public static GameObject Find(string name) => Host.HierarchyOrder().First(g => g.name == name);

    // Clicks a GameObject or a component's object, then runs a frame.
    public static void Click(UnityEngine.Object o) { Host.Click(o as GameObject ?? ((Component)o).gameObject); Host.Frame(); }

    public static Item Prefab(ItemType t) => InventoryManager.Instance.itemPrefabs.Select(p => p.GetComponent<Item>()).First(i => i.itemType == t);
    public static bool Has(ItemType t) => InventoryManager.Instance.HasItem(t);

    public static List<(AudioClip clip, float volume)> OneShots => SoundManager.Instance.GetComponent<AudioSource>().oneShots;
}
