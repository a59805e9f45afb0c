/*
 * A journal page that carries its own background sprite and name and description keys, plus seen
 * and new flags with a new-item marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIJournalItems : UIJournalPage 
{
    public Sprite sprite;

    public string nameKey;
    public string descriptionKey;

    public bool isSeen;
    public bool isNew;

    public GameObject markAsNew;
    
    public override void Init (UIJournal uiJournal)
    {
        base.Init (uiJournal);
        // Applied after the base initialization, so this page's sprite overrides any background
        // the base sets.
        journalBackground.sprite = sprite;

        
    }

    public void ResetIsNew()
    {
        isNew = false;
        markAsNew.SetActive(false);
    }
}
