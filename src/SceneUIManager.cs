/*
 * A persistent singleton that is the central hub for scene UI. It shows and hides the info popup,
 * inventory, journal, pause menu, map, hints, movies and new-item panel, and it scrolls the
 * inventory strip. It keeps a stack of open zoomers, whose most recently registered entry is the
 * one in focus. In relaxed mode it periodically shows the next active zone. Because the object
 * survives scene loads, it looks up the scene's EventSystem again after each level load, so that
 * other code can switch input on and off through it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

public class SceneUIManager : MonoBehaviour
{
    /// <summary>
    /// Holds the first instance to wake; later copies destroy themselves in Awake.
    /// </summary>
    private static SceneUIManager instance;

    public static SceneUIManager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Only SetStatus writes this, either directly or one frame later through SetStatusNextFrame.
    /// </summary>
    public SceneUIStatus sceneStatus { get; private set;}

    public UIInfoPopUp uiInfoPopUp;
    public UIInventoryGroup uiInventoryGroup;

    public GameObject itemsListObject;
    public GameObject itemsLayerObject;
    [Space(10)]
    public GameObject debugLayerObject;

    [Space(10)]
    public UIJournal uiJournal;
    public UIJournalButton uiJournalButton;

    [Space(10)]
    public UIPauseMenu uiPauseMenu;

    [Space(10)]    
    public ScrollRect itemsScrollRect;
    public float scrollSpeed;
    public Button scrollButtonLeft;
    public Button scrollButtonRight;
    /// <summary>
    /// While true, Update moves the items scroll rect by scrollDir each frame.
    /// </summary>
    public bool isScrolled;
    /// <summary>
    /// Sign of the scroll direction, set by OnArrowPressed.
    /// </summary>
    private int scrollDir;

    [Space(10)]
    public Button mapButton;
    public GameObject mapButtonAnimObj;
    public UIMap uiMap;

    [Space(10)]
    public UIHintButton uiHintButton;
    public GameObject hintObject;
    public UIHintLocation uiHintLocation;

    [Space(10)]
    public GameObject movieLayerObject;

    [Space(10)]
    public UINewItem uiNewItem;

    [Space(10)]
    public GameObject activeZoneObj;
    /// <summary>
    /// Seconds between active-zone reveals in relaxed mode.
    /// </summary>
    public const float ACTIVE_ZONE_SHOW_TIME = 45f;
    /// <summary>
    /// Countdown to the next active-zone reveal; ResetActiveZoneTime and each reveal set it back to
    /// 45.
    /// </summary>
    private float showActiveZoneTime = ACTIVE_ZONE_SHOW_TIME;

    private EventSystem currentEventSystem;
    
    /// <summary>
    /// Returns the last entry of openZoomers, or null when no zoomer is registered.
    /// </summary>
    public UIZoomer zoomerInFocus
    {
        get
        {
            if (openZoomers.Count > 0)
            {
                return openZoomers[openZoomers.Count - 1];
            }

            return null;
        }
    }

    /// <summary>
    /// Ordered by registration and free of duplicates: RegisterZoomer skips a zoomer that is
    /// already listed, and UIZoomer.Hide removes it.
    /// </summary>
    public List<UIZoomer> openZoomers = new List<UIZoomer>();

    private void Awake()
    {
        // A second manager, for example one placed in a later scene, destroys its own GameObject,
        // so the first one stays.
        if (instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        SetStatus(SceneUIStatus.NONE);
        // Keeps the manager across scene loads; this is why OnLevelWasLoaded has to look up the
        // EventSystem again.
        DontDestroyOnLoad(gameObject);
    }

    private void OnEnable()
    {
        currentEventSystem = FindObjectOfType<EventSystem>();
        Debug.LogWarning("SceneUIManager.OnEnable " + currentEventSystem.gameObject);
    }

    private void Start()
    {
        uiJournal.Init();

        if (!uiMap.isReady)
            uiMap.Init();

        mapButton.gameObject.SetActive(uiMap.mapIsActive);
    }

    private void Update()
    {

        if(isScrolled)
        {
            // The step is divided by the content width, so wider content moves a smaller
            // normalized amount. With dir 1, speed 0.5, width 4000 and deltaTime 0.02, the step is
            // 0.5*8000/4000*0.02 = 0.02.
            itemsScrollRect.horizontalNormalizedPosition += scrollDir  * scrollSpeed * 8000f / itemsScrollRect.content.rect.width * Time.deltaTime;
            // Keeps continuous scrolling inside the 0..1 range after each step.
            itemsScrollRect.horizontalNormalizedPosition = Mathf.Clamp01(itemsScrollRect.horizontalNormalizedPosition);
        }

        if(ProfileManager.Instance.currentProfile.gameMode == GameMode.RELAXED)
        {
            // Only relaxed mode counts down; in other modes the timer holds its value.
            showActiveZoneTime -=  Time.deltaTime;
            if(showActiveZoneTime < 0f)
            {
                // The timer restarts at 45 even when no zone is found, so the next query comes one
                // full interval later.
                showActiveZoneTime = ACTIVE_ZONE_SHOW_TIME;
                Vector3 activeZone;
                if(HintManager.Instance.GetNextActiveZoneInCurrentScene(out activeZone))
                {
                    activeZoneObj.transform.localPosition = activeZone;
                    activeZoneObj.SetActive(true);
                }
            }

        }
    }

    public void ShowInfoPopUp(string key)
    {
        string message = LocalizationManager.Instance.GetString(key);
        uiInfoPopUp.Show(message);
    }

    public void CloseInfoPopUp()
    {
        uiInfoPopUp.Hide();
    }

    public void ShowInventory()
    {
        uiInventoryGroup.Show();
    }

    public void SetStatus(SceneUIStatus status)
    {
        sceneStatus = status;
    }

    /// <summary>
    /// Applies the status at the end of the current frame, so code still running this frame sees
    /// the old status.
    /// </summary>
    public void SetStatusNextFrame(SceneUIStatus status)
    {
        StartCoroutine(SetStatusNextFrameCoroutine(status));
    }

    IEnumerator SetStatusNextFrameCoroutine(SceneUIStatus status)
    {
        yield return new WaitForEndOfFrame();
        SetStatus(status);
    }


    public void OpenSpecialZoomer(GameObject zoomerPrefab)
    {
        UIZoomerCanvas uiZoomerCanvas = FindObjectOfType<UIZoomerCanvas>();

        // With no zoomer canvas in the scene, nothing is created.
        if (uiZoomerCanvas == null)
        {
            return;
        }

        GameObject zoomerObj = Instantiate(zoomerPrefab);
        // worldPositionStays is false, so the prefab keeps its local layout under the canvas; it
        // is then centred and given unit scale.
        zoomerObj.transform.SetParent(uiZoomerCanvas.transform, false);
        zoomerObj.transform.localPosition = Vector3.zero;
        zoomerObj.transform.localScale = Vector3.one;
        zoomerObj.GetComponent<UIZoomer>().Show();
    }

    public void AddJournalItem(JournalItemType journalItemType)
    {
        // The page turn and the new-item flag happen only when AddItem reports true.
        if(uiJournal.AddItem(journalItemType, true))
        {
            uiJournal.SetLastPage();
            uiJournalButton.ShowNewJournalItem();
        }

    }

    public bool JournalHasItem(JournalItemType journalType)
    {
        return uiJournal.ItemExists(journalType);
    }

    public void ShowPauseMenu()
    {
        uiPauseMenu.Show();
    }

    public void OnArrowPressed(int dir)
    {
        // While the arrow buttons are hidden, which means six or fewer items, arrow input is
        // ignored.
        if(!scrollButtonLeft.gameObject.activeSelf)
            return;

        // A dir of 0 means the arrow was released and stops scrolling; any other value starts
        // scrolling in that direction.
        if(dir == 0)
        {
            isScrolled = false;
            return;
        }
        scrollDir = dir;
        isScrolled = true;
    }

    public void UpdateItemsScrollRect()
    {

        // Scrolling is offered only beyond six items: with 7 items both arrows are shown, with 6
        // both are hidden.
        bool shouldScroll = InventoryManager.Instance.Count > 6;

        scrollButtonLeft.gameObject.SetActive(shouldScroll);
        scrollButtonRight.gameObject.SetActive(shouldScroll);
    }

    public void SelectFirstItem()
    {
        // Sets a position just below zero, at the start of the strip.
        itemsScrollRect.horizontalNormalizedPosition = -0.1f;
    }


    public void ActivateMap()
    {
        // Initializes the map lazily, so it is ready before its state is changed here or in
        // AddLocationToMap.
        if(!uiMap.isReady)
            uiMap.Init();

        uiMap.SetMapActive();

        mapButton.gameObject.SetActive(uiMap.mapIsActive);
        // Starts the map button's attention animation together with revealing the button.
        mapButtonAnimObj.SetActive(true);
    }

    public void AddLocationToMap(string sceneCode)
    {
        if(!uiMap.isReady)
            uiMap.Init();

        uiMap.SetSceneAvailable(sceneCode);
        uiMap.UpdateMap();
    }

    public void SetSkipMode(UnityEvent callBack)
    {
        uiHintButton.SetSkipMode(callBack);
    }

    public void SetHintMode()
    {
        uiHintButton.SetHintMode();
    }

    public void ShowMovie(GameObject prefab)
    {
        GameObject movieObject = Instantiate(prefab);
        movieObject.transform.SetParent(movieLayerObject.transform, false);
        movieObject.SetActive(true);
    }

    public void ShowHint(Vector3 localPosition)
    {
        hintObject.transform.localPosition = localPosition;
        hintObject.SetActive(true);
    }

    public void RegisterZoomer(UIZoomer zoomer)
    {
        // Registering an already listed zoomer leaves its position in the stack unchanged.
        if(openZoomers.Contains(zoomer))
            return;

        openZoomers.Add(zoomer);
    }

    public void UnregisterZoomer(UIZoomer zoomer)
    {
        openZoomers.Remove(zoomer);
    }

    public void ShowHintLocation(HintLocationInfo hli)
    {
        uiHintLocation.Init(hli);
        uiHintLocation.Show();
    }

    public void ShowNewItem(Sprite itemSprite, string itemNameKey)
    {
        uiNewItem.SetNewItem(itemSprite, itemNameKey);
        uiNewItem.gameObject.SetActive(true);
    }

    public void ResetActiveZoneTime()
    {
        showActiveZoneTime = ACTIVE_ZONE_SHOW_TIME;
    }

    public void SetActiveEventSystem(bool value)
    {
        if(currentEventSystem != null)
        {
            currentEventSystem.gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// After a level loads, the cached EventSystem points to the old scene, so it is fetched again.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        currentEventSystem = FindObjectOfType<EventSystem>();
    }
}
