/*
 * On the first enable, records specialDiaryCode and adds diaryItemType to the inventory; later
 * enables find the state set and do nothing.
 */
using UnityEngine;

public class DiaryElement : MonoBehaviour 
{
	public string specialDiaryCode;

	public ItemType diaryItemType;

	private void OnEnable()
	{
		if (SceneStateManager.Instance.GetSpecialState(specialDiaryCode) == true)
		{
			return;
		}

		SceneStateManager.Instance.SetSpecialState(specialDiaryCode);
		InventoryManager.Instance.AddItem(diaryItemType);
	}
}
