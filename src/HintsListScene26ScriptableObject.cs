using UnityEngine;

/// <summary>
/// Scene 26 (lobby): since we don't use hints for areas outside pay - phone, we need to do extra checking if we could show
///hint in lobby scene (CanShowHintFromOtherAreas), because we need special state that signal of calling to taxi.
/// </summary>
public class HintsListScene26ScriptableObject : HintsListScriptableObject
{
	[Space(10)]
	public string doorOpenedSpecialKey;

	/// <summary>
	/// Hints from other areas appear here only once the door special state is set.
	/// </summary>
	public override bool CanShowHintFromOtherAreas(){
		return SceneStateManager.Instance.GetSpecialState (doorOpenedSpecialKey);
	}

	public override bool CanReachArea(){
		return base.CanReachArea ();
	}
}
