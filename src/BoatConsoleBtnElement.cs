/*
 * Passes a button click on as an event that carries this button's direction value, so several
 * buttons can share one listener.
 */
using UnityEngine;
using UnityEngine.Events;

public class BoatConsoleBtnElement : MonoBehaviour
{
	[System.Serializable]
	public class ButtonIsClick : UnityEvent<int>
	{
	}

	public ButtonIsClick onButtonIsClick;

    [Space(10)]
    public int dir;

	public void BtnClick()
	{
		if (onButtonIsClick != null)
		{
			onButtonIsClick.Invoke(dir);
		}
	}
}
