/*
 * Keeps the player's inventory in one manager that survives scene loads. Awake indexes item
 * prefabs by item type, and Start rebuilds the inventory from the current profile's saved JSON.
 * After that, each addition or removal creates or destroys a copy under the scene's item list and
 * saves the list of types back to the profile. While the scene status is ITEM_SELECTED, Update
 * makes the selected item follow the mouse, and a click elsewhere puts the item back in the list.
 * The selected item is held in a static field shared with Item, which sets it when an item is
 * picked up.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using MiniJSON;

public class InventoryManager : MonoBehaviour 
{
	private static InventoryManager instance;

    /// <summary>
    /// Prefab templates keyed by item type, filled once in Awake; only the first prefab found for
    /// each type is kept.
    /// </summary>
    private Dictionary<ItemType, Item> items = new Dictionary<ItemType, Item>();
    /// <summary>
    /// Instantiated copies the player holds, at most one per type; its keys are exactly what ToJSON
    /// saves.
    /// </summary>
    private Dictionary<ItemType, Item> inventoryItems = new Dictionary<ItemType, Item>();
	/// <summary>
	/// The item currently following the cursor, set by Item.OnPointerClick; null when nothing is
	/// picked up.
	/// </summary>
	public static Item currentItem;
	public GameObject[] itemPrefabs;
	public Vector3 useItemPositionOffset;

	
	// Singleton


	public static InventoryManager Instance
	{
		get {return instance;}
	}

    public int Count
    {
        get { return inventoryItems.Count; }
    }

	
	// MonoBehaviour


	void Awake()
	{
		// A manager created later, for example one placed in another scene, destroys its own
		// object, so the first instance and its inventory stay in use.
		if (instance != null)
		{
			Destroy(this.gameObject);	
			return;
		}

		instance = this;

		DontDestroyOnLoad(this.gameObject);
		
		// For example, two prefabs with the same item type log a warning for the second, and only
		// the first becomes the template for that type.
		for (int i = 0; i < itemPrefabs.Length; i++)
		{
			Item item = itemPrefabs[i].GetComponent<Item>();
			
			if (item == null)
			{
				Debug.LogWarning("Inventory prefab has no Item component attached. " + itemPrefabs[i]);	
			}
			else
			{
				if (items.ContainsKey(item.itemType))
				{
					Debug.LogWarning("Duplicate item type. " + item.itemType + " " + itemPrefabs[i]);
				}
				else
				{
					items.Add(item.itemType, item);
				}
			}
		}
	}
	
	void Start() 
	{
		// Loading passes saveInventory false, so rebuilding neither rewrites the profile nor shows
		// the new-item popup for each restored item.
		InitFromJSON(ProfileManager.Instance.currentProfile.inventoryJSON);
	}
	
	void Update()
	{
		if (SceneUIManager.Instance.sceneStatus == SceneUIStatus.ITEM_SELECTED)
		{
			if (Input.GetMouseButtonDown(0))
			{
				UpdateItemClick(UtilityTools.GetClickedGameObject());
			}
		
			UpdateItemPosition();
		}
	}
	
	private void UpdateItemClick(GameObject obj)
	{
        // A mouse press that was part of a scroll does not drop the held item.
        if (SceneUIManager.Instance.isScrolled) return;

		// Clicks on zoomer areas, drop areas or another item return early, so the selection stays
		// and those components' own click handlers deal with the held item.
		if (obj != null)
		{
			if (obj.GetComponent<PointerClickAreaShowZoomer>() != null) return;
			if (obj.GetComponent<ItemDropArea>() != null) return;
			if (obj.GetComponent<Item>() != null) return;
		}

		if (currentItem != null)
		{
			currentItem.ResetTransform();
		}

		if (obj != null && obj.GetComponent<PointerClickArea>() != null)
		{
			obj.GetComponent<PointerClickArea>().ignoreNextClick = true;
		}

        SceneUIManager.Instance.SetStatus(SceneUIStatus.NONE);
		
		currentItem = null;
	}
	
	private void UpdateItemPosition()
	{
		// With no selected item, the ITEM_SELECTED status is cleared, so Update stops calling this
		// method on later frames.
		if (currentItem == null)
		{
			SceneUIManager.Instance.SetStatus(SceneUIStatus.NONE);
			CursorManager.Instance.SetDefaultCursor();
			return;
		}
		
		currentItem.transform.position = Input.mousePosition + useItemPositionOffset;
	}
	
	
	// Initialization


	public void AddItem(ItemType itemType, bool saveInventory = true, bool showZoomer = false)
	{
        // Adding a type that is already held only logs a warning, but the zoomer, journal and save
        // steps below still run for it; isNewItem decides whether the new-item popup is shown.
        bool isNewItem = false;
        if (inventoryItems.ContainsKey(itemType))
        {
            Debug.LogWarning("Item " + itemType + " already in inventory.");
        }
        else
        {
            Item newItem = AddGameObject(itemType);
            if (newItem != null)
            {
                inventoryItems.Add(itemType, newItem);
                isNewItem = true;
            }
        }

        // With showZoomer set, an item that has a zoomer prefab opens it and is removed at once,
        // so it never stays in the inventory and gets no popup; RemoveItem also saves.
        if (inventoryItems.ContainsKey(itemType) && inventoryItems[itemType].zoomerPrefab != null)
        {
            if (showZoomer)
            {
                // Open zoomer after finding the inventory item if it is a special zoomer
                SceneUIManager.Instance.OpenSpecialZoomer(inventoryItems[itemType].zoomerPrefab);

                // Delete the inventory item upon opening item zoomer
                RemoveItem(itemType);

                isNewItem = false;
            }
        }

        // This runs after the zoomer step, so if that step removed the item, ContainsKey fails
        // here, and an item with both a zoomer and a journal type only opens the zoomer.
        if (inventoryItems.ContainsKey(itemType) && inventoryItems[itemType].journalItemType != JournalItemType.NONE)
        {
            if (showZoomer)
            {
                SceneUIManager.Instance.AddJournalItem(inventoryItems[itemType].journalItemType);

                // Delete the inventory item upon adding the journal item
                RemoveItem(itemType);

                isNewItem = false;
            }
        }
		
		SceneUIManager.Instance.UpdateItemsScrollRect();

		if (saveInventory)
		{
            ProfileManager.Instance.SaveInventory(ToJSON());
		}

        // The popup needs both a newly created copy and a saving add, so loads from JSON never
        // show it.
        if (isNewItem && saveInventory == true)
        {
            Item tmpItem = GetInventoryItem(itemType);

            if (tmpItem != null)
            {
                SceneUIManager.Instance.ShowNewItem(tmpItem.ItemSprite, tmpItem.ItemNameKey);
            }
        }
	}
	

    public string ToJSON()
    {
        // Types are saved as their integer values in dictionary order; for example, held types
        // with values 3 and 7 give "[3,7]".
        int[] saveList = new int[inventoryItems.Keys.Count];

        int index = 0;
        foreach (ItemType itemType in inventoryItems.Keys)
        {
            saveList[index] = (int)itemType;
            index++;
        }

        return MiniJSON.Json.Serialize(saveList);
    }
	
	// Initializes the item list from JSON list
	
	private void InitFromJSON(string json)
	{
		// A null result, as from empty or unparseable text, leaves the inventory empty; any
		// non-null result is cast as a list of entries.
		System.Object obj = MiniJSON.Json.Deserialize(json);
		
		if (obj == null) return;
		
		List<System.Object> list = (List<System.Object>)obj;
		
		for (int i = 0; i < list.Count; i++)
		{
            // Each entry is a boxed number, so it is converted with Convert.ToInt32 before it
            // becomes an ItemType.
            AddItem((ItemType)System.Convert.ToInt32(list[i]), false, false);
		}
	}
	
	// Creates an item prefab within inventory object
	
	private Item AddGameObject(ItemType itemType)
	{
        Item tmpItem = null;

        // A type with no registered prefab gives null, and AddItem then adds nothing for it.
        items.TryGetValue(itemType, out tmpItem);

        if (tmpItem == null)
        {
            Debug.LogWarning("Cannot find prefab for item " + itemType);
            return null;
        }
		
		GameObject newItem = Instantiate(tmpItem.gameObject);
		newItem.transform.SetParent(SceneUIManager.Instance.itemsListObject.transform);
		newItem.transform.localPosition = Vector3.zero;
		// The scale is relative to the item list, so copies appear at 0.8 of their size there.
		newItem.transform.localScale = Vector3.one * 0.8f;
		// A new copy goes to the top of the list, and SelectFirstItem is called after it is
		// placed.
		newItem.transform.SetAsFirstSibling();

        SceneUIManager.Instance.SelectFirstItem();
		
		return newItem.GetComponent<Item>();
	}

    public void RemoveItem(ItemType itemType)
    {
        Item item = null;
        // Types that are not held are ignored with no save; otherwise the copy is destroyed, the
        // list refreshed and the inventory saved.
        inventoryItems.TryGetValue(itemType, out item);

        if (item != null)
        {
            inventoryItems.Remove(itemType);
            Destroy(item.gameObject);

            SceneUIManager.Instance.UpdateItemsScrollRect();
            ProfileManager.Instance.SaveInventory(ToJSON());
        }
    }

    public void DebugRemoveJournalItems()
    {
        // Keys are gathered first because RemoveItem changes the dictionary, and a dictionary
        // cannot be changed while a foreach is running over it.
        List<ItemType> itemsToBeRemoved = new List<ItemType>();

        foreach (KeyValuePair<ItemType, Item> entry in inventoryItems)
        {
            if (entry.Value.journalItemType != JournalItemType.NONE || entry.Value.zoomerPrefab != null)
            {
                itemsToBeRemoved.Add(entry.Key);
            }
        }

        for (int i = 0; i < itemsToBeRemoved.Count; i++)
        {
            RemoveItem(itemsToBeRemoved[i]);
        }
    }

    public void SelectItem(ItemType itemType)
    {
        Item item = null;
        inventoryItems.TryGetValue(itemType, out item);
        if (item != null)
        {
            // Sends a synthetic click, so the item goes through Item.OnPointerClick, picking up or
            // combining exactly as a real click would.
            ExecuteEvents.Execute(item.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        }
    }


    public Item GetInventoryItem(ItemType itemType)
    {
        Item tmpItem = null;
        inventoryItems.TryGetValue(itemType, out tmpItem);
        return tmpItem;
    }

    public bool HasItem(ItemType itemType)
    {
        return inventoryItems.ContainsKey(itemType);
    }

    public bool CheckCombine()
    {
        // Returns true as soon as one held item's partner type is also held; NONE means the item
        // has no partner.
        foreach (KeyValuePair<ItemType, Item> pair in inventoryItems)
        {
            if (pair.Value.combinesWithType != ItemType.NONE)
            {
                if (inventoryItems.ContainsKey(pair.Value.combinesWithType))
                {
                    return true;
                }
            }
        }

        return false;
    }
}
