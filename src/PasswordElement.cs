/*
 * Joins the text shown by each selector, in array order, and fires onCorrectPassword when the
 * result equals password; each selector calls CheckPassword after every change.
 */
using UnityEngine;

public class PasswordElement : MonoBehaviour
{
    public string password = "XPSM1M";
    public SelectorElement[] selectors;

    public UnityEngine.Events.UnityEvent onCorrectPassword;

    public void CheckPassword()
    {
        string answer = string.Empty;

        for (int i = 0; i < selectors.Length; i++)
        {
            answer += selectors[i].text.text;
        }

        if (password == answer && onCorrectPassword != null) onCorrectPassword.Invoke();
    }
}
