/*
 * Marks the journal button when a new entry arrives: ShowNewJournalItem starts the animation, sets
 * the flag and plays a sound, and while flagged, hovering swaps the normal marker for the hover
 * marker. HideNewJournalItem clears the flag and both markers, after which hover does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIJournalButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	public bool hasNewJournalItem;
	
	public GameObject newJournalItemNormalObj;
	public GameObject newJournalItemHoverObj;
	public GameObject newItemAnim;

	public void OnPointerEnter (PointerEventData eventData)
	{
		if (!hasNewJournalItem)
		{
			return;
		}
		
		newJournalItemNormalObj.SetActive (false);
		newJournalItemHoverObj.SetActive (true);
	}

	public void OnPointerExit (PointerEventData eventData)
	{
		if (!hasNewJournalItem)
		{
			return;
		}

		newJournalItemNormalObj.SetActive (true);
		newJournalItemHoverObj.SetActive (false);
	}

	public void ShowNewJournalItem ()
	{
		newItemAnim.SetActive (true);
		hasNewJournalItem = true;
		SoundManager.Instance.PlayJournalNewItemSound();
	}

	public void HideNewJournalItem()
	{
		hasNewJournalItem = false;
		newJournalItemNormalObj.SetActive (false);
		newJournalItemHoverObj.SetActive (false);
	}
}
