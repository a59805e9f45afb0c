using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Calls events in regard to special status.
/// </summary>
public class ApplySpecialStatus : MonoBehaviour
{
	/// <summary>
	/// ScriptableObject special state code that needs to be completed in order that hint to take effect..
	/// </summary>
	public string specialStateCode;

	[Header("Action when special state present")]
	public UnityEvent onSpecialStatePresent;
	[Header("Action when special state miss")]
	public UnityEvent onSpecialStateMiss;

	private bool checkedOnAwake;

	/// <summary>
	/// The same check runs in Awake and in every later OnEnable, so the events fire again each
	/// time the object is re-enabled.
	/// </summary>
	void Awake(){
		checkedOnAwake = true;
		if(SceneStateManager.Instance.GetSpecialState(specialStateCode)){
			if(onSpecialStatePresent!=null){
				Debug.Log(this.gameObject+" ApplySpecialStatus.onSpecialStatePresent "+specialStateCode);
				onSpecialStatePresent.Invoke();
			}
		}else{
			// Exactly one of the two events fires per call, depending on whether the special state
			// is set.
			if(onSpecialStateMiss!=null){
				Debug.Log(this.gameObject+" ApplySpecialStatus.onSpecialStateMiss "+specialStateCode);
				onSpecialStateMiss.Invoke();
			}
		}
	}

	void OnEnable(){
		// The OnEnable that follows Awake would fire the event a second time.
		if(checkedOnAwake){
			checkedOnAwake = false;
			return;
		}
		if(SceneStateManager.Instance.GetSpecialState(specialStateCode)){
			if(onSpecialStatePresent!=null){
				Debug.Log(this.gameObject+" ApplySpecialStatus.onSpecialStatePresent "+specialStateCode);
				onSpecialStatePresent.Invoke();
			}
		}else{
			if(onSpecialStateMiss!=null){
				Debug.Log(this.gameObject+" ApplySpecialStatus.onSpecialStateMiss "+specialStateCode);
				onSpecialStateMiss.Invoke();
			}
		}
	}
}
