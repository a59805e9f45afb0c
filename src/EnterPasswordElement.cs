/*
 * Shows typed digits on an LED text and checks them against password once exactly three characters
 * are entered. A wrong code clears the screen, and a right one raises onCorrectPassword and stays
 * shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class EnterPasswordElement : MonoBehaviour
{
    public Text ledScreenText;
    public string password = "270";

    public UnityEvent onCorrectPassword;

    private string enteredCode = string.Empty;

    public void ButtonPress(string digit)
    {
        enteredCode += digit;

        UpdateLedScreen();

        if (enteredCode.Length == 3)
            CheckPassword();
    }

    private void UpdateLedScreen()
    {
        ledScreenText.text = enteredCode;
    }

    private void CheckPassword()
    {
        if (password == enteredCode)
        {
            if (onCorrectPassword != null)
                onCorrectPassword.Invoke();
        }
        else
        {
            enteredCode = string.Empty;
            UpdateLedScreen();
        }
    }
}
