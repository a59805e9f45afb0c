/*
 * Shows one note text at a time, and the next and previous buttons step between them.
 */
using UnityEngine;

public class NotesElement : MonoBehaviour
{
    public UnityEngine.UI.Text[] notes;

    public GameObject nextObject;
    public GameObject prevObject;

    /// <summary>
    /// Starts at 0, so the first text is treated as the page already shown.
    /// </summary>
    private int currentPage;

    public void OnNextClick()
    {
        ChangePage(1);
    }

    public void OnPrevClick()
    {
        ChangePage(-1);
    }

    void ChangePage(int value)
    {
        notes[currentPage].gameObject.SetActive(false);
        currentPage += value;
        // Clamping keeps the index inside notes, so a click past either end stays on the end page.
        currentPage = Mathf.Clamp(currentPage, 0, notes.Length - 1);
        notes[currentPage].gameObject.SetActive(true);

        UpdateButtons();
    }

    /// <summary>
    /// Hides the arrow that would lead past the first or last page and shows the other arrows.
    /// </summary>
    void UpdateButtons()
    {
        if (currentPage == 0)
        {
            nextObject.SetActive(true);
            prevObject.SetActive(false);
        }
        else if (currentPage == notes.Length - 1)
        {
            nextObject.SetActive(false);
            prevObject.SetActive(true);
        }
        else
        {
            nextObject.SetActive(true);
            prevObject.SetActive(true);
        }
    }
}
