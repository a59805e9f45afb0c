/*
 * Tags a journal prefab with the entry type UIJournal matches and saves.
 */
using UnityEngine;

public class UIJournalItem : MonoBehaviour
{
	public JournalItemType journalItemType;
}
