using UnityEngine;

/// <summary>
/// Scene 38 (Mind control): since we don't use hints for areas outside 
/// Fortunetelers office, we need to do extra checking if we could show
///hint for the Fortunetelers office.
/// </summary>
public class HintsListScene38ScriptableObject : HintsListScriptableObject
{
	[Space(10)]
	public string blockedRoomSpecialKey;

	/// <summary>
	/// Checks if we have all embedded sceen seen.
	/// If blocked room is seen, we don't show hints for it anymore.
	/// Because this is one way trip, there is no going back after
	/// this area is seen.
	/// </summary>
	/// <returns><c>true</c>, if we could find a hint for this area, <c>false</c> otherwise.</returns>
	public override bool CanShowHintFromOtherAreas(){
		// Hints are allowed only until the blocked room state is set; after that they stay off.
		return !SceneStateManager.Instance.GetSpecialState (blockedRoomSpecialKey);
	}
}
