/*
 * Controls a generator toggle that can be switched off only after a battery special state is set,
 * and moves the player to another scene. Switching off without the battery shows a rotating info
 * message and forces the toggle back on. With the battery in, the on/off texts and the anomaly
 * animation update, the toggle locks, and onGeneratorOff fires. Transit writes state to
 * SceneStateManager before it loads the next scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FieldGeneratorElement : MonoBehaviour
{
    //------------------------------------------------------------------------
    // Variables
    //------------------------------------------------------------------------
    public GameObject onText;
    public GameObject offText;
    public GameObject lineText;
    public GameObject batteryText;

    public GameObject anomalyAnim;

    public Toggle generatorToggle;

    public string batteryInSpecialCode;

    [Space(10)]
    [Header("Message keys when battery is not in.")]
    public string[] batteryMessageKeys;

    /// <summary>
    /// Counts the battery messages shown. With three keys, successive refusals show keys 0, 1, 2,
    /// 0.
    /// </summary>
    private int batteryLastKeyIdx = 0;

    [Space(10)]
    public UnityEvent onGeneratorOff;

    [Space(10)]
    public string sceneName;
    public string objectCode;
    public string specStatus;

    //------------------------------------------------------------------------
    // Methods
    //------------------------------------------------------------------------
    void Start()
    {
        generatorToggle.isOn = anomalyAnim.activeSelf;
    }

    public void OnGeneratorOnOff(bool value)
    {
        // Turning the generator on does nothing; only the switch-off path is handled.
        if (value)
        {
            return;
        }

        if (!SceneStateManager.Instance.GetSpecialState(batteryInSpecialCode))
        {
            int keyIdx = 0;

            if (batteryMessageKeys.Length > 1)
            {
                keyIdx = batteryLastKeyIdx % batteryMessageKeys.Length;
                batteryLastKeyIdx++;
            }

            // Needs at least one key. With a single key the counter does not advance and index 0
            // is always used.
            SceneUIManager.Instance.ShowInfoPopUp(batteryMessageKeys[keyIdx]);

            // Undoes the user's switch-off, so a refusal leaves the generator running.
            generatorToggle.isOn = true;

            return;
        }

        // Past the early return, value is always false here, so this shows the off text and stops
        // the anomaly.
        onText.SetActive(value);
        offText.SetActive(!value);

        anomalyAnim.SetActive(value);

        if (!value)
        {
            // Locking the toggle makes switching off one-way.
            generatorToggle.interactable = false;
            if (onGeneratorOff != null)
            {
                onGeneratorOff.Invoke();
            }
        }
    }

	public void Transit()
	{
        CursorManager.Instance.SetDefaultCursor();

	    // Saves this object's active flag under objectCode before the scene unloads.
	    SceneStateManager.Instance.SetState(objectCode, gameObject.activeSelf, true);
		SceneStateManager.Instance.SetSpecialState(specStatus);

		SoundManager.Instance.PlayOutdoorTransitSound();
		Application.LoadLevel(sceneName);
	}
}
