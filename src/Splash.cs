/*
 * Relays an animation-end event by calling the method named in callBack on receiver through
 * SendMessage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[AddComponentMenu("DQ/Splash/Splash")]
public class Splash : MonoBehaviour
{
	public GameObject receiver;
	public string callBack;

	public void OnAnimationEnd()
	{
		// Without a receiver, the event is dropped.
		if (receiver!=null)
		{
			receiver.SendMessage(callBack);
		}
	}
}
