/*
 * Shows one password character from chars. The up and down buttons cycle through them, wrapping at
 * both ends, and ask the PasswordElement to check after every change.
 */
using UnityEngine;

public class SelectorElement : MonoBehaviour
{
    public string[] chars;
    public UnityEngine.UI.Text text;

    public PasswordElement passwordElement;

    private int currentIdx;

    private void OnEnable()
    {
        // Random start: a number from 0 to 99 is reduced modulo the count of chars, so it always
        // lands on a valid index.
        currentIdx = Random.Range(0, 100);
        currentIdx %=  chars.Length;
        text.text = chars[currentIdx];
    }

    public void OnUpClick()
    {
        currentIdx++;
        if (currentIdx >= chars.Length)
        {
            currentIdx = 0;
        }
        text.text = chars[currentIdx];
        passwordElement.CheckPassword();
    }

    public void OnDownClick()
    {
        currentIdx--;
        if (currentIdx < 0)
        {
            currentIdx = chars.Length - 1;
        }
        text.text = chars[currentIdx];
        passwordElement.CheckPassword();
    }

}
