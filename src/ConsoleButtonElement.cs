/*
 * Turns a true bool change into onButtonIsClick with this button's idx and ignores false.
 */
using UnityEngine;
using UnityEngine.Events;

[AddComponentMenu("Parallels Cross/Other/Console Button")]
public class ConsoleButtonElement : MonoBehaviour
{
    [System.Serializable]
    public class ButtonIsClick : UnityEvent<int> { }

    [Space(10)]
    public int idx;
    public ButtonIsClick onButtonIsClick;

    public void ObValueChange(bool value)
    {
        if (value)
        {
            if (onButtonIsClick != null)
                onButtonIsClick.Invoke(idx);
        }
    }
}
