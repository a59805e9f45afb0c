/*
 * On Awake, switches to full screen at the largest supported mode: first the widest width, then
 * the tallest height among modes with that width.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResolutionManager : MonoBehaviour
{
    private Resolution[] resolutions;
    private int width;
    private int height;


    private void Awake()
    {
        resolutions = Screen.resolutions;

        width = 0;
        for (int i = 0; i < resolutions.Length; i++)
        {
            if (width < resolutions[i].width)
            {
                width = resolutions[i].width;
            }
        }

        height = 0;
        for (int i= 0; i < resolutions.Length; i++)
        {
            // With modes 1920x1080 and 1920x1200 both at the widest width, this picks 1920x1200.
            if (width == resolutions[i].width && height < resolutions[i].height)
            {
                height = resolutions[i].height;
            }
        }

        Screen.SetResolution(width, height, true);
    }
}
