using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Journal page with a background image; UIJournal.AddItem calls Init on the page it adds.
/// </summary>
public class UIJournalPage : UIJournalItem
{
	public Image journalBackground;

	public virtual void Init (UIJournal uiJournal)
	{
	}
}
