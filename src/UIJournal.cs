/*
 * Holds collected journal entries as pages shown two at a time, even indexes on the left and odd
 * on the right. AddItem instantiates the matching prefab for a new entry type and, unless told not
 * to, saves the journal as a JSON array of type numbers; Init rebuilds the list from the saved
 * profile without re-saving. Paging changes currentPage, then UpdateItems and UpdateButtons show
 * that pair and the arrows.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIJournal : UIZoomer
{
	public GameObject[] journalPrefabs;

	[Space(10)]
	public GameObject prevObject;
	public GameObject nextObject;

	[Space(10)]
	public RectTransform leftPagePos;
	public RectTransform rightPagePos;

	int currentPage;

	GameObject leftPageObject;
	GameObject rightPageObject;

	List<UIJournalItem> items = new List<UIJournalItem>();

	void OnEnable ()
	{
		UpdateItems();
		UpdateButtons ();
	}

	public void Init ()
	{
		InitFromJSON (ProfileManager.Instance.currentProfile.journalJSON);
	}

	void InitFromJSON (string json)
	{
		if (string.IsNullOrEmpty (json))
		{
			return;
		}

		List<object> result = (List<object>)Json.Deserialize(json);

		for (int i = 0; i < result.Count; i++)
		{
			// The JSON parser returns numbers as boxed objects, so Convert turns them into int;
			// values that are not JournalItemType members are skipped.
			int itemIdx = System.Convert.ToInt32(result[i]);
			
			if (System.Enum.IsDefined(typeof(JournalItemType), itemIdx))
			{
				AddItem((JournalItemType)itemIdx, false);
			}
		}
	}

	public string ToJSON ()
	{
		List<int> journalItemTypeList = new List<int>();
		
		for (int i = 0; i < items.Count; i++)
		{
			journalItemTypeList.Add((int)items[i].journalItemType);
		}
		
		return Json.Serialize(journalItemTypeList);
	}

	public bool ItemExists (JournalItemType journalItemType)
	{
		for (int i = 0; i < items.Count; i++)
		{
			if (items [i].journalItemType == journalItemType)
			{
				return true;
			}
		}

		return false;
	}

	public bool AddItem (JournalItemType journalItemType, bool saveJournal = true)
	{
		bool isAdded = false;

		// Duplicates return false before anything is saved.
		if (ItemExists (journalItemType))
		{
			return false;
		}

		for (int i = 0; i < journalPrefabs.Length; i++)
		{
			if (journalPrefabs[i].GetComponent<UIJournalItem>().journalItemType == journalItemType)
			{
                GameObject itemObject = Instantiate(journalPrefabs[i]);

				items.Add (itemObject.GetComponent<UIJournalItem> ());
				UIJournalPage page = itemObject.GetComponent<UIJournalPage> ();
				if (page != null)
				{
					page.Init (this);
				}

				// Example: the first item (index 0) goes to the left page, the second to the
				// right, the third to the left again.
				if ((items.Count - 1) % 2 == 0)
				{
					itemObject.transform.SetParent(leftPagePos, false);
				}
				else
				{
					itemObject.transform.SetParent(rightPagePos, false);
				}
				
				// Added items stay hidden until UpdateItems shows their page.
				itemObject.SetActive(false);

				isAdded = true;

				break;
			}
		}

		// When no prefab matches, nothing is added but the journal is still saved and false is
		// returned.
		if (saveJournal)
		{
			ProfileManager.Instance.SaveJournal (ToJSON ());
		}

		return isAdded;
	}

	public void OnNextClick ()
	{
		currentPage++;
		currentPage = Mathf.Clamp (currentPage, 0, items.Count / 2);

		UpdateItems ();
		UpdateButtons ();
	}

	public void OnPrevCLick ()
	{
		currentPage--;
		currentPage = Mathf.Clamp (currentPage, 0, items.Count / 2);

		UpdateItems ();
		UpdateButtons ();
	}
	
	public void UpdateItems ()
	{
		if (leftPageObject != null)
		{
			leftPageObject.SetActive (false);
		}
		if (rightPageObject != null)
		{
			rightPageObject.SetActive (false);
		}
		
		leftPageObject = null;
		rightPageObject = null;
		
		// Page p shows items 2p and 2p+1; with 5 items, page 2 shows only item 4 on the left.
		if (currentPage * 2 < items.Count)
		{
			leftPageObject = items [currentPage * 2].gameObject;
			leftPageObject.SetActive (true);
		}
		if (currentPage * 2 + 1 < items.Count)
		{
			rightPageObject = items [currentPage * 2 + 1].gameObject;
			rightPageObject.SetActive (true);
		}
	}

	public void UpdateButtons ()
	{
		if (items.Count <= 2)
		{
			prevObject.SetActive (false);
			nextObject.SetActive (false);
		}
		else
		{
			if (currentPage == 0)
			{
				prevObject.SetActive (false);
				nextObject.SetActive (true);
			}
			else if (currentPage == (items.Count - 1) / 2)
			{
				prevObject.SetActive (true);
				nextObject.SetActive (false);
			}
			else
			{
				prevObject.SetActive (true);
				nextObject.SetActive (true);
			}
		}
	}

	public void SetLastPage ()
	{
		// Only sets the index; the next UpdateItems and UpdateButtons, as OnEnable runs, show that
		// page.
		currentPage = (items.Count - 1) / 2;
	}
}
