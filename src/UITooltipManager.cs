/*
 * A scene-level singleton through which triggers show one shared tooltip at a world position, with
 * localized text.
 */
using UnityEngine;

public class UITooltipManager : MonoBehaviour
{
    private static UITooltipManager instance;
    public static UITooltipManager Instance { get { return instance; } }

    public UITooltip uiTooltip;

    private void Awake()
    {
        // A later copy destroys its own GameObject, so the first instance stays.
        if(instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }

    public void ShowTooltip(string tooltipKey, Vector3 position)
    {
        uiTooltip.transform.position = position;
        uiTooltip.text.text = LocalizationManager.Instance.GetString(tooltipKey);
        uiTooltip.Show();
    }

    public void HideTooltip()
    {
        // Hides only an active tooltip, so the fade-out and its deactivation do not run on one
        // that is already hidden.
        if(uiTooltip.gameObject.activeSelf)
        {
            uiTooltip.Hide();
        }
    }

}
