/*
 * Opens and closes a flap on click. This works only after a puzzle-ready special state is set and
 * while the referenced image has a positive fill amount. The on and off objects always show
 * opposite states, and onOpen or onClose fires after each change.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine;

public class FlapTubeElement : MonoBehaviour, IPointerClickHandler
{
	//------------------------------------------------------------------------
	// Variables (private)
	//------------------------------------------------------------------------
	private bool isOn = false;


	//------------------------------------------------------------------------
	// Variables (public)
	//------------------------------------------------------------------------
	public string puzzleReadyCode;

	[Tooltip("Game Object flap is depending on.")]
	public Image refObj;

	[Space(10)]
	public GameObject onObj;
	public GameObject offObj;

	[Space(10)]
	public UnityEvent onOpen;
	public UnityEvent onClose;
	public UnityEvent onPuzzleNotReady;

	//------------------------------------------------------------------------
	// Methods
	//------------------------------------------------------------------------
	public void CloseFlap()
	{
		// Forces the closed state and fires onClose even when the flap was already closed.
		isOn = false;
		onObj.SetActive(isOn);
		offObj.SetActive(!isOn);

		if (onClose != null)
		{
			onClose.Invoke();
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (!SceneStateManager.Instance.GetSpecialState(puzzleReadyCode))
		{
			if (onPuzzleNotReady != null)
			{
				onPuzzleNotReady.Invoke();
			}

			return;
		}

		// An image with a fill amount of 0 makes clicks do nothing, and no event is raised, unlike
		// the not-ready case.
		if (refObj.fillAmount <= 0f)
		{
			return;
		}

		isOn = !isOn;
		onObj.SetActive(isOn);
		offObj.SetActive(!isOn);

		if (isOn)
		{
			if (onOpen != null)
			{
				onOpen.Invoke();
			}
		}
		else
		{
			if (onClose != null)
			{
				onClose.Invoke();
			}
		}
	}
}
