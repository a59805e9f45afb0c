using UnityEngine;

public class HintsListScriptableObject : UnityEngine.ScriptableObject
{
	public string sceneCode;

    [Space(10)]
	public Sprite bgSprite;
	public string sceneName;

    [Space(10)]
    public HintInfo[] hints;

	public string hintmessageKey = "HINT_NOTHING_TO_DO_IN_ZOOMER";

	/// <summary>
	/// Hints are tried in array order, and the first one that is unsolved and has all its needs met
	/// decides the result, even when that is a zoomer message.
	/// </summary>
	public bool GetNextHint(out Vector3 position, out bool zommerMessage, bool showZoomerMessage=true){
		position = Vector3.zero;
		zommerMessage = false;
		for (int i = 0; i < hints.Length; i++) {
			if(!SceneStateManager.Instance.GetSpecialState(hints[i].hintKey) && !HasDependings(hints[i])
			   && HasNeededItems(hints[i]) && HasNeededJournalNotes(hints[i]) && SpecialStatusesPresent(hints[i])){
				
				// Scene hints cannot be pointed at while any zoomer is open.
				if(!hints[i].isInsideZoomer){
					
					if(SceneUIManager.Instance.zoomerInFocus!=null){
						if(showZoomerMessage)
							SceneUIManager.Instance.ShowInfoPopUp(hintmessageKey);
						zommerMessage = true;
						return false;
					}
					
					Debug.Log("FOUND Hint "+hints[i].hintKey+" in zoomer "+hints[i].zoomerKey);
					
					position = hints[i].scenePosition;
					return true;
					
				}else{
					// With no zoomer open, a zoomer hint points to where its zoomer opens in the
					// scene.
					if(SceneUIManager.Instance.zoomerInFocus==null){
						
						Debug.Log("FOUND Hint "+hints[i].hintKey+" in zoomer "+hints[i].zoomerKey);
						
						position = hints[i].zoomerScenePosition;
						
						// Inside the matching zoomer the position is the hint spot within that
						// zoomer.
						return true;
					}else if(SceneUIManager.Instance.zoomerInFocus!=null && SceneUIManager.Instance.zoomerInFocus.zoomerCode == hints[i].zoomerKey){
						
						Debug.Log("FOUND Hint "+hints[i].hintKey+" in zoomer "+hints[i].zoomerKey);
						
						position = hints[i].scenePosition;
						
						return true;
						
					}else if(SceneUIManager.Instance.zoomerInFocus!=null && SceneUIManager.Instance.zoomerInFocus.zoomerCode != hints[i].zoomerKey){
						//we need to check if there are multiple activation zoomers
						if(!string.IsNullOrEmpty(hints[i].zoomerKey2) && SceneUIManager.Instance.zoomerInFocus.zoomerCode == hints[i].zoomerKey2){
							
							Debug.Log("FOUND Hint "+hints[i].hintKey+" in zoomer2 "+hints[i].zoomerKey2);
							
							position = hints[i].zoomerScenePosition2;
							
							return true;
						}
						
						if(showZoomerMessage)
							SceneUIManager.Instance.ShowInfoPopUp(hintmessageKey);
						zommerMessage = true;
						return false;
					}
				}
			}
		}

		return false;
	}
	
	/// <summary>
	/// Check if any of hint specific dependings were solved.
	/// </summary>
	/// <returns><c>true</c>, if a depending hint is still active/unsolved <c>false</c> otherwise.</returns>
	/// <param name="hint">Hint.</param>
	private bool HasDependings(HintInfo hint){
		// Returns true while any dependency is unsolved, which hides the hint; an empty list never
		// blocks it.
		for(int i=0;i<hint.dependingOn.Length;i++){
			if(!SceneStateManager.Instance.GetSpecialState(hint.dependingOn[i])){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Check if zoomer have needed in inventory items to solve the hint.
	/// </summary>
	/// <returns><c>true</c>, if all items present <c>false</c> otherwise.</returns>
	/// <param name="hint">Hint.</param>
	private bool HasNeededItems(HintInfo hint){
		// Every listed item must be held; an empty list passes.
		for(int i=0;i<hint.needItems.Length;i++){
			if(!InventoryManager.Instance.HasItem(hint.needItems[i]))
				return false;
		}
		return true;
	}

	/// <summary>
	/// Check if zoomer have needed journal notes to solve the hint.
	/// </summary>
	/// <returns><c>true</c>, if all notes present <c>false</c> otherwise.</returns>
	/// <param name="hint">Hint.</param>
	private bool HasNeededJournalNotes(HintInfo hint){
		// Every listed journal note must be present; an empty list passes.
		for(int i=0;i<hint.needJournalNotes.Length;i++){
			if(!SceneUIManager.Instance.JournalHasItem(hint.needJournalNotes[i]))
				return false;
		}
		return true;
	}

	/// <summary>
	/// Check if all special satuses related to the hint, already added/solved.
	/// </summary>
	/// <returns><c>true</c>, if all special features present <c>false</c> otherwise.</returns>
	/// <param name="hint">Hint.</param>
	private bool SpecialStatusesPresent(HintInfo hint){
		// Every listed special state must be set; an empty list passes.
		for(int i=0;i<hint.specialStatuses.Length;i++){
			if(!SceneStateManager.Instance.GetSpecialState(hint.specialStatuses[i]))
				return false;
		}
		return true;
	}


	/// <summary>
	/// This methid is meant to be overrided in child class and asigned
	/// in Editor to the scene that needs special hint checking.  
	/// </summary>
	/// <returns><c>true</c>, if we could find a hint for this area, <c>false</c> otherwise.</returns>
	public virtual bool CanShowHintFromOtherAreas(){
		return true;
	}

	/// <summary>
	/// This methid is meant to be overrided in child class and asigned
	/// in Editor to the scene that needs special hint checking.  
	/// </summary>
	/// <returns><c>true</c>, if we could find a hint for this area, <c>false</c> otherwise.</returns>
	public virtual bool CanReachArea(){
		return true;
	}
}
