/*
 * Unity component storing one public, Inspector-editable string on its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialObject : MonoBehaviour
{
    public string tutorialObjectCode;
}
