using UnityEngine;

/// <summary>
/// Apply state from the SceneStateManager based on the object code. Saves the last state on OnEnable or OnDisable.
/// </summary>
[AddComponentMenu("Parallels Cross/Apply Last Status")]
public class ApplyLastStatus : MonoBehaviour
{
	/// <summary>
	/// The object code, used to load last status of the object..
	/// </summary>
	public string objectCode;

	private bool state;
	/// <summary>
	/// Used only if the last status for this object is not found, it is probably the first run. 
	/// The value will be saved after then.
	/// </summary>
	public bool initialState = true;

	/// <summary>
	/// The stored state wins over initialState; initialState is used only when no state is stored
	/// under objectCode.
	/// </summary>
	void Awake()
	{
		// GetState fills state, which OnEnable and OnDisable later compare against to tell whether
		// the object changed.
		if (SceneStateManager.Instance.GetState (objectCode, out state))
		{
			gameObject.SetActive (state);
		} else
		{
			// first time run, apply initial state and save it
			gameObject.SetActive (initialState);
			state = initialState;
		}
		Debug.Log (objectCode + " " + state + " " + gameObject.activeSelf);
	}

	void OnEnable()
	{
		Debug.Log ("ApplyLastStatus.OnEnable [" + gameObject + "] " + objectCode + " " + state + " " + gameObject.activeSelf);
		// The third argument is true only when the active state differs from the last one recorded
		// here.
		SceneStateManager.Instance.SetState (objectCode, gameObject.activeSelf, state != gameObject.activeSelf);

		state = gameObject.activeSelf;
	}

	void OnDisable()
	{
		Debug.Log ("ApplyLastStatus.OnDisable [" + gameObject + "] " + objectCode + " " + state + " " + gameObject.activeSelf);
		// During OnDisable activeSelf can still read true when a parent is disabled, so the saved
		// value may not change.
		SceneStateManager.Instance.SetState (objectCode, gameObject.activeSelf, state != gameObject.activeSelf);

		state = gameObject.activeSelf;
	}

}
