/*
 * Runs a projector puzzle. Lit or dark variants of the scene follow the curtain state, and the
 * projector switch needs a screen special state and lowered curtains. Dropping a slide while the
 * projector is off shows a rotating message and adds a matching item to the inventory. While the
 * projector is on, OnSlideDrop stores the slide code, plays the slider and disables the event
 * system. ShowSlide then shows the small slide and re-enables input, and OnSlideOut clears the
 * code and slides back. SliderZoomerElement reads currentSlideCode.
 */
using UnityEngine;

public class ProjectorElement : MonoBehaviour
{
	//------------------------------------------------------------------------
	// Variables (private)
	//------------------------------------------------------------------------
	private bool isOn = false;


	//------------------------------------------------------------------------
	// Variables (public)
	//------------------------------------------------------------------------
	public GameObject[] litObjects;
	public GameObject[] darkObjects;
	public GameObject[] lightObjects;

	[Space(10)]
	public GameObject curtainsDownObject;

	[Space(10)]
	[Header("Message keys when curtain is not down.")]
	public string[] curtainMessageKeys;

	/// <summary>
	/// Each message counter advances only when its array has more than one key, and it cycles
	/// through the keys in order.
	/// </summary>
	private int curtainLastKeyIdx = 0;

	[Space(10)]
	public ScreenElement darkSceenElement;
	public ScreenElement litSceenElement;

	[Space(10)]
	public GameObject buttonOnObject;
	public GameObject buttonOffObject;

	[Space(10)]
	public GameObject screenDownObject;

	[Space(10)]
	[Header("Message keys when screen is not down.")]
	public string[] screenMessageKeys;

	public string screenSpecialState;

	private int screenLastKeyIdx = 0;

	[Header("Message keys when projector is not on.")]

	[Space(10)]
	public string[] projectorOffMessageKeys;

	private int projectorOffLastKeyIdx = 0;

	[Space(10)]
	public UIZoomer projectorZoomer;
	public UIZoomer slidesZoomer;

	[Space(10)]
	public GameObject[] smallSlideObjects;

	[Space(10)]
	public Animator sliderAnimator;
    /// <summary>
    /// Null or empty while no slide is loaded. It keeps its value while the object is disabled.
    /// </summary>
    public string currentSlideCode { get; private set; }

	//------------------------------------------------------------------------
	// Methods
	//------------------------------------------------------------------------
	void OnEnable()
	{
		// A normalized time of 1.0 jumps to the last frame, so the slider rests in place without
		// replaying its motion.
		if (string.IsNullOrEmpty(currentSlideCode))
		{
			sliderAnimator.Play("Slider Left", 0, 1.0f);
		}

		else
		{
			sliderAnimator.Play("Slider Right", 0, 1.0f);
		}

		// With the curtains down, the dark variants show and the lit ones hide; with the curtains
		// up, the reverse.
		if (curtainsDownObject.activeSelf)
		{
			for (int i = 0; i < litObjects.Length; i++)
			{
				litObjects[i].SetActive(false);
			}

			for (int i = 0; i < darkObjects.Length; i++)
			{
				darkObjects[i].SetActive(true);
			}
		}

		else
		{
			for (int i = 0; i < litObjects.Length; i++)
			{
				litObjects[i].SetActive(true);
			}

			for (int i = 0; i < darkObjects.Length; i++)
			{
				darkObjects[i].SetActive(false);
			}
		}
	}

	public void OnScreenButtonClick()
	{
		// Only the screen variant that is currently active runs.
		if (darkSceenElement.gameObject.activeSelf)
		{
			darkSceenElement.Run();
		}

		if (litSceenElement.gameObject.activeSelf)
		{
			litSceenElement.Run();
		}
	}

	public void OnOnOffClick()
	{
		// The checks run in order: the screen special state first, then the curtains. Each failure
		// shows its own message and leaves isOn unchanged.
		if (!SceneStateManager.Instance.GetSpecialState(screenSpecialState))
		{
			int keyIdx = 0;

			if (screenMessageKeys.Length > 1)
			{
				keyIdx = screenLastKeyIdx % screenMessageKeys.Length;
				screenLastKeyIdx++;
			}

			SceneUIManager.Instance.ShowInfoPopUp(screenMessageKeys[keyIdx]);

			return;
		}

		// Uses activeInHierarchy, so a curtain object under an inactive parent counts as not down.
		if (!curtainsDownObject.activeInHierarchy)
		{
			int keyIdx = 0;

			if (curtainMessageKeys.Length > 1)
			{
				keyIdx = curtainLastKeyIdx % curtainMessageKeys.Length;
				curtainLastKeyIdx++;
			}

			SceneUIManager.Instance.ShowInfoPopUp(curtainMessageKeys[keyIdx]);

			return;
		}

		// isOn starts false on each instance and nothing writes it to scene state.
		isOn = !isOn;

		for (int i = 0; i < lightObjects.Length; i++)
		{
			lightObjects[i].SetActive(isOn);
		}

		buttonOnObject.SetActive(isOn);
		buttonOffObject.SetActive(!isOn);
	}

	public void OnSlideDrop(string slideCode)
	{
        if (!isOn)
        {
            int keyIdx = 0;

            if (projectorOffMessageKeys.Length > 1)
            {
                keyIdx = projectorOffLastKeyIdx % projectorOffMessageKeys.Length;
                projectorOffLastKeyIdx++;
            }

            SceneUIManager.Instance.ShowInfoPopUp(projectorOffMessageKeys[keyIdx]);

            // Each listed code maps to one fixed item type; any other code adds nothing.
            switch (slideCode)
            {
                case "SC28_SLIDE_1":
                    InventoryManager.Instance.AddItem(ItemType.SCENE25_SLIDE_1);
                    break;
                case "SC28_SLIDE_2":
                    InventoryManager.Instance.AddItem(ItemType.SCENE30_SLIDE_2);
                    break;
                case "SC28_SLIDE_3":
                    InventoryManager.Instance.AddItem(ItemType.SCENE38_SLIDE_3);
                    break;
                case "SC28_SLIDE_4":
                    InventoryManager.Instance.AddItem(ItemType.SCENE34_SLIDE_4);
                    break;
                case "SC28_SLIDE_5":
                    InventoryManager.Instance.AddItem(ItemType.SCENE28_SLIDE_5);
                    break;
            }

			return;
		}

	    currentSlideCode = slideCode;
		sliderAnimator.Play("Slider Right");
		// Input stays disabled until ShowSlide re-enables it.
		SceneUIManager.Instance.SetActiveEventSystem(false);
	}

	public void ShowSlide()
	{
		// All small slides are hidden first, so at most one shows. An unknown or empty code leaves
		// all of them hidden.
		for (int i = 0; i < smallSlideObjects.Length; i++)
		{
			smallSlideObjects[i].SetActive(false);
		}

		switch (currentSlideCode)
		{
			case "SC28_SLIDE_1":
				// The array order must match slide codes 1 to 5, so it needs at least five
				// entries.
				smallSlideObjects[0].SetActive(true);
				break;
			case "SC28_SLIDE_2":
				smallSlideObjects[1].SetActive(true);
				break;
			case "SC28_SLIDE_3":
				smallSlideObjects[2].SetActive(true);
				break;
			case "SC28_SLIDE_4":
				smallSlideObjects[3].SetActive(true);
				break;
			case "SC28_SLIDE_5":
				smallSlideObjects[4].SetActive(true);
				break;
		}

		SceneUIManager.Instance.SetActiveEventSystem(true);
	}

	public void OnSlideOut()
	{
		// Clearing the code makes OnEnable rest the slider at its left position next time.
		currentSlideCode = string.Empty;

		for (int i = 0; i < smallSlideObjects.Length; i++)
		{
			smallSlideObjects[i].SetActive(false);
		}

		sliderAnimator.Play("Slider Left");
	}
}
