/*
 * Shows a generator switch: Start sets the toggle to match whether the anomaly animation is
 * active, and OnGeneratorOnOff swaps the on and off texts and shows or hides that animation.
 */
using UnityEngine;

public class GeneratorElement : MonoBehaviour
{
    public GameObject onText;
    public GameObject offText;
    public GameObject lineText;
    public GameObject batteryText;

    public GameObject anomalyAnim;
    public UnityEngine.UI.Toggle generatorToggle;

    private void Start()
    {
        generatorToggle.isOn = anomalyAnim.activeSelf;
    }

    public void OnGeneratorOnOff(bool value)
    {
        onText.SetActive(value);
        offText.SetActive(!value);
        anomalyAnim.SetActive(value);
    }
}
